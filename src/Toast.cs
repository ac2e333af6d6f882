/*
 * Shows a timed text message in a full-screen GUI window that fades in and out, scaled from a W by
 * H layout to the screen. SetText starts the countdown, Update runs it down and calls onComplete
 * at zero, and OnGUI derives the alpha from the remaining life.
 */
using UnityEngine;

public class Toast : MonoBehaviour {
	public float W = 640;
	public float H = 960;
	
	public float TEXT_X = 0.25f;
	public float TEXT_Y = 0.3f;
	public float TEXT_W = 0.5f;
	public float TEXT_H = 0.3f;
	public delegate void ObjectDelegate(Toast owner);
	private string text = string.Empty;
	private float fadeInTime = 0.2f;
	private float fadeOutTime = 0.5f;
	
	public GUISkin skin;
	public GUIStyle style;
	
	private Vector2 size = new Vector2();
	private bool rectSet = true;
	
	private float life = 0.0f;
	private float startLife = 0.0f;
	
	private Rect rect;
	private Color origColor;
	private Color currentColor;
	
	private bool matrixSet = false;
	private Matrix4x4 matrix;
	
	public ObjectDelegate onComplete;
	
	// Use this for initialization
	void Start () {
		style = new GUIStyle();
		style.alignment = TextAnchor.MiddleCenter;
		style.normal.background = (Texture2D)Resources.Load("bg_nodim");
		
		rect = new Rect(0f,0f, W, H);
		
		origColor = new Color();
		currentColor = new Color();
		
		matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Screen.width/W, Screen.height/H, 1f));
	}
	
	void Update () {
		if(!string.IsNullOrEmpty(text) && life > 0){
			life -= Time.deltaTime;
			
			if(life <= 0){
				onComplete(this);
			}
		}
	}
	
	void OnGUI() {
		GUI.skin = skin;
		GUI.matrix = matrix;
		
		if(!string.IsNullOrEmpty(text) && life > 0){
			
			rect.x = 0f;
			rect.y = 0f;
			rect.width = W;
			rect.height = H;
			
			origColor = GUI.color;
			currentColor = GUI.color;
			
			// With the default 1.6 s timeout, life starts at 2.1: alpha rises from 0 to 1 while
			// life falls to 1.9, then during the last 0.5 s life 0.25 gives alpha 0.5.
			if(life < fadeOutTime){
				currentColor.a = 1f - (fadeOutTime-life)/fadeOutTime;
			} else if(life > startLife - fadeInTime){
				currentColor.a = (startLife-life) / fadeInTime;
			}
			GUI.color = currentColor;
			
			GUI.Window(0, rect, DoWindow, string.Empty);
			
			// Restoring the color keeps the fade from tinting GUI drawn afterwards.
			GUI.color = origColor;
		}
	}
	
	
	void DoWindow(int windowId) 
	{
		rect.x = W * TEXT_X;
		rect.y = H * TEXT_Y;
		rect.width = W*TEXT_W;
		rect.height = H*TEXT_H;
		
		GUI.Label(rect, text);
	}
	
	public void SetText(string txt){
		SetText(txt, 1.6f);
	}
	
	public void SetText(string txt, float timeout){
		text = txt;
		// The fade-out time is added so the text stays visible for the whole timeout before
		// fading.
		life = timeout + fadeOutTime;
		startLife = life;
	}
}
