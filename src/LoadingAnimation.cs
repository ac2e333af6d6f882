/*
 * Shows a loading screen: Start fits the layer to the screen, tints the text, starts a looping
 * punch rotation of this object, then calls LoadingManager.PropertyLoadLevel.
 */
using UnityEngine;
using System.Collections;

public class LoadingAnimation : MonoBehaviour {

	public TextMesh text;
	public OTSprite layer;
	Color baseTextCol = new Color(200/255f, 243/255f, 255/255f, 1f);
	public float rotation = 3.5f;
	public float time = 2;
	// Use this for initialization
	
	void Awake ()
	{
		Application.targetFrameRate = -1;
	}
	
	void Start () {
		
		// Each axis is scaled by the ratio of screen size to Utils.DestinityWidth/Height, so a
		// screen twice that width doubles the layer's width.
		layer.size = new Vector2(layer.size.x*((float)Screen.width/Utils.DestinityWidth), layer.size.y*((float)Screen.height/Utils.DestinityHeight));
		text.renderer.material.color = baseTextCol;
		Hashtable rot = new Hashtable();
		rot["name"]="shake1";
		rot["amount"]= new Vector3(1f, 1f, rotation);
		rot["time"]=time;
		rot["looptype"]="loop";
		iTween.PunchRotation(gameObject, rot);
		LoadingManager.PropertyLoadLevel();
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
