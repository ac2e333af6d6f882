/*
 * Registers this object's OTObject for input and passes that OTObject to the parent's
 * fingerSecondCollision on every input.
 */
using UnityEngine;

public class absCollision : MonoBehaviour {

	OTObject obj;
	void Start () {
		obj = gameObject.GetComponent<OTObject>();
		obj.registerInput = true;
		obj.onInput = OnInput;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void OnInput(OTObject owner)
	{
		// Needs a parent object holding a FreeElement component.
		gameObject.transform.parent.gameObject.GetComponent<FreeElement>().fingerSecondCollision.Invoke (obj);	
	}
}
