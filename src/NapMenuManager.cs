/*
 * Runs a two-choice minigame picker. Tapping one of two sprites records the chosen game (1 or 2).
 * After a short delay it fades in a full-screen IMGUI window with that game's title, text, and
 * Back and Play buttons. A button press starts a 0.4 s pulse in Update; when the pulse ends, Back
 * fades the window out, and Play fades it out, stores the minigame as the temporary level and
 * loads the Dreams scene. The requested flag turns OnGUI drawing on and, through the static
 * IsRenderingGUI, blocks the sprite and back-button handlers while the window is up.
 */
using System.Collections;
using UnityEngine;

public class NapMenuManager : MonoBehaviour {
	/// <summary>
	/// Set in Awake. Both IsRenderingGUI and _Initialize read through it, so Awake must run before
	/// Start.
	/// </summary>
	private static NapMenuManager _instance;
	
	public OTObject backButton;

	public OTObject wheel1;
	public OTObject wheel2;

	/// <summary>
	/// Reference size for layout. Each fraction below is multiplied by W or H, so TITLE_Y = 0.3
	/// puts the title 288 units down.
	/// </summary>
	public float W = 640f;
	public float H = 960f;

	public float TITLE_X = 0.2f;
	public float TITLE_Y = 0.3f;
	public float TITLE_W = 0.6f;
	public float TITLE_H = 0.08f;

	public float TEXT_X = 0.2f;
	public float TEXT_Y = 0.4f;
	public float TEXT_W = 0.6f;
	public float TEXT_H = 0.3f;

	public float BACK_X;
	public float BACK_Y = 0.88f;
	public float BACK_W = 0.38f;
	public float BACK_H = 0.12f;

	public float RL_X = 0.62f;
	public float RL_Y = 0.88f;
	public float RL_W = 0.38f;
	public float RL_H = 0.12f;

	public string[] gameTexts;

	public TextMesh score1;
	public TextMesh score2;

	private Color _textCol = new Color(0.78431374f, 0.94509804f, 1f, 1f);

	private static bool _isRenderingGUI;

	/// <summary>
	/// Holds 1 or 2 while a game is chosen and 0 after GoBack or Close. It selects the title and
	/// the gameTexts entry.
	/// </summary>
	private int number;
	
	private Rect rect;
	/// <summary>
	/// Set on mouse-down over a sprite, so that only a press followed by a release triggers an
	/// action.
	/// </summary>
	private bool touched;
	/// <summary>
	/// Read by OnGUI to decide whether to draw the window, and exposed as IsRenderingGUI.
	/// </summary>
	private bool requested;
	
	private Rect current = new Rect();
	private Color color = new Color(1f, 1f, 1f, 1f);
	private Color buttonColor = new Color(1f, 1f, 1f, 1f);
	
	/// <summary>
	/// Time since a button press. Divided by clickDuration, it gives the 0 to 1 progress that
	/// drives both the alpha pulse and the press offset.
	/// </summary>
	private float clickTime;
	private float clickDuration = 0.4f;
	private float lastProgress;
	/// <summary>
	/// Cleared by Click and restored only when the press animation ends, so no second button can
	/// start mid-animation.
	/// </summary>
	private bool allowTouch = true;
	public static bool acceptTouch = true;
	private bool playClicked;
	private bool backClicked;
	
	private bool fadingIn;
	private bool fadingOut;
	private float fadingTime;
	private float fadingDuration;
	
	private void Start()
	{
		_Initialize();
		_InitializeButtons();
		
		// Shows the stored scores of both minigames on the two text meshes, tinted with the light
		// blue text colour.
		score1.text = PlayerStatInfo.GetScore(Utils.LEVEL.MINIGAME_1).ToString();
		score2.text = PlayerStatInfo.GetScore(Utils.LEVEL.MINIGAME_2).ToString();
		score1.renderer.material.color = _textCol;
		score2.renderer.material.color = _textCol;
	}
	
	protected void Update()
	{
		wheel1.rotation += 0.3f;
		wheel2.rotation += 0.3f;
		
		if (playClicked || backClicked)
		{
			clickTime += Time.deltaTime;
			float progress = clickTime / clickDuration;
			// Alpha falls from 1 to 0 over the first half of the press and climbs back to 1 in the
			// second half. Progress 0.25 gives 0.5, 0.5 gives 0, and 0.75 gives 0.5.
			buttonColor.a = progress > 0.5f ? progress * 2f - 1f : 1f - progress * 2f;
			if (clickTime > clickDuration)
			{
				// The flags are cleared only after the callback, because it reads them to tell
				// which button was pressed.
				ClickCallback();
				
				allowTouch = true;
				playClicked = false;
				backClicked = false;
			}
			lastProgress = progress;
		}
		
		// Space or Escape leaves the menu whether or not the window is open.
		if (Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.Escape))
		{
			GoBack();
		}
	}
	
	/// <summary>
	/// Shifts the pressed button down and back. With H = 960, progress 0.25 moves it 2.4 units
	/// down, 0.5 gives the deepest 4.8, and progress 1 returns it to its original y.
	/// </summary>
	private void UpdateRect(Rect r)
	{
		current.Set(r.x, r.y, r.width, r.height);
		float progress = clickTime / clickDuration;
		current.y -= progress <= 0.5f ? -0.01f * H * progress : -0.01f * H * (1f - progress);
	}
	
	/// <summary>
	/// Starts a press: plays the click sound if sound is on, locks input and resets the timer. The
	/// caller sets the matching flag.
	/// </summary>
	private void Click(Rect r)
	{
		if (PlayerStatInfo.IsSoundOn)
		{
			MenuSounds.PlayClickSound();
		}
		
		allowTouch = false;
		clickTime = 0f;
		current.Set(r.x, r.y, r.width, r.height);
	}
	
	private void ClickCallback()
	{
		if (playClicked)
		{
			StartCoroutine(Play());
		}
		else if (backClicked)
		{
			StartCoroutine(Close());
		}
	}
	
	private void Awake()
	{
		_instance = this;
	}
	
	/// <summary>
	/// Static access to the single instance's requested flag, used by the input handlers to ignore
	/// sprite taps while the window shows.
	/// </summary>
	public static bool IsRenderingGUI {
		get {
			return _instance.requested;
		}
		set {
			_instance.requested = value;
		}
	}
	
	/// <summary>
	/// Returns to the main menu layer, reverting any temporary level and clearing the touch and
	/// game choice.
	/// </summary>
	private void GoBack()
	{
		LevelManager.RevertTmpLevel();
		
		MainMenuManager.SpawnSparks();
		LayerManager.SwitchToLayer(LayerManager.MainMenuLayer);
		touched = false;
		number = 0;
	}
	
	public void OnInputBackButton(OTObject owner){
		if( IsRenderingGUI )
			return;
		
		// Down and up can arrive in separate input callbacks, and touched links them.
		if( Input.GetMouseButtonDown(0) ){
			touched = true;
		}
		
		if( Input.GetMouseButtonUp(0) && touched ){
			GoBack();
		}
	}
	
	public void OnGame1(OTObject owner){
		if( IsRenderingGUI )
			return;
		
		if( Input.GetMouseButtonDown(0) ){
			touched = true;
		}
		
		if( Input.GetMouseButtonUp(0) && touched ){
			MainMenuManager.SpawnSparks();
			// The choice must be stored before Show starts, because DoWindow reads it as soon as
			// requested turns true.
			number = 1;
			StartCoroutine(Show());
			touched = false;
		}
	}
	
	public void OnGame2(OTObject owner){
		if( IsRenderingGUI )
			return;
		
		if( Input.GetMouseButtonDown(0) ){
			touched = true;
		}
		
		if( Input.GetMouseButtonUp(0) && touched ){
			MainMenuManager.SpawnSparks();
			number = 2;
			StartCoroutine(Show());
			touched = false;
		}
	}
	
	/// <summary>
	/// Waits 0.32 s while sparks play, then turns the window on and starts a 0.5 s fade-in that
	/// OnGUI advances.
	/// </summary>
	public IEnumerator Show ()
	{
		MainMenuManager.SpawnSparks();
		yield return new WaitForSeconds(0.32f);
		
		requested = true;
		fadingIn = true;
		fadingDuration = 0.5f;
		yield return new WaitForSeconds(0.5f);
	}
	
	/// <summary>
	/// Fades out over 0.5 s before hiding the window and clearing the choice, so the fade stays
	/// visible.
	/// </summary>
	public IEnumerator Close ()
	{
		fadingOut = true;
		fadingDuration = 0.5f;
		yield return new WaitForSeconds(0.5f);
		requested = false;
		number = 0;
	}
	
	/// <summary>
	/// Fades the window and screen over 0.3 s, then sets the chosen minigame as the temporary
	/// level. A number other than 1 or 2 leaves the level unchanged.
	/// </summary>
	public IEnumerator Play ()
	{
		FadeManager.FadeIn(0.3f);
		fadingOut = true;
		fadingDuration = 0.3f;
		yield return new WaitForSeconds(0.3f);
		requested = false;
		switch(number)
		{
		case 1:
			LevelManager.SetTmpLevel(Utils.LEVEL.MINIGAME_1);
			break;
		case 2:
			LevelManager.SetTmpLevel(Utils.LEVEL.MINIGAME_2);
			break;
		}
		
		LevelInfo li = LevelManager.GetLevelInfo(LevelManager.actualLevel);
		LoadingManager.LoadScene("Dreams");
		// Tells the main menu which layer to open when it is shown again.
		MainMenuManager.switchToLayer = "TakeANapLayer";
	}
	
	public void OnGUI()
	{
		if (requested)
		{
			GUI.matrix = MainMenuManager.GUIMatrix;
			GUI.skin = MainMenuManager.Skin;
			
			// The window spans the whole W by H area. rect is then reused by DoWindow for each
			// control.
			rect.x = W * 0f;
			rect.y = H * 0f;
			rect.width = W * 1f;
			rect.height = H * 1f;
			
			Color oldColor = GUI.color;
			if (fadingIn)
			{
				fadingTime += Time.deltaTime;
				// Alpha is fadingTime / fadingDuration capped at 1. The flag and timer reset once
				// time passes the duration.
				color.a = Mathf.Min(1f, fadingTime / fadingDuration);
				if (fadingTime > fadingDuration)
				{
					fadingIn = false;
					fadingTime = 0f;
				}
			}
			else if (fadingOut)
			{
				fadingTime += Time.deltaTime;
				color.a = Mathf.Max(0f, 1f - fadingTime / fadingDuration);
				if (fadingTime > fadingDuration)
				{
					fadingOut = false;
					fadingTime = 0f;
				}
			}
			GUI.color = color;
			GUI.Window(0, rect, DoWindow, string.Empty);
			// Restoring the colour keeps other GUI drawn later from picking up the window's alpha.
			GUI.color = oldColor;
		}
	}
	
	private void DoWindow(int windowId)
	{
		rect.x = W * TITLE_X;
		rect.y = H * TITLE_Y;
		rect.width = W * TITLE_W;
		rect.height = H * TITLE_H;
		if (number == 1)
		{
			GUI.Label(rect, "NAP");
		}
		else if (number == 2)
		{
			GUI.Label(rect, "SLUMBER");
		}
		
		rect.x = W * TEXT_X;
		rect.y = H * TEXT_Y;
		rect.width = W * TEXT_W;
		rect.height = H * TEXT_H;
		// gameTexts starts at index 0, so game 1 reads entry 0.
		GUI.Label(rect, GameText(number));
		
		rect.x = W * BACK_X;
		rect.y = H * BACK_Y;
		rect.width = W * BACK_W;
		rect.height = H * BACK_H;
		// While a press animates, the button is drawn at the shifted rect in the pulsing colour,
		// and its return value is ignored.
		if (backClicked)
		{
			Color old = GUI.color;
			GUI.color = buttonColor;
			UpdateRect(rect);
			GUI.Button(current, "Back", MainMenuManager.Options.lbBtnStyle);
			GUI.color = old;
		}
		else if (GUI.Button(rect, "Back", MainMenuManager.Options.lbBtnStyle) || Input.GetKey(KeyCode.Escape))
		{
			if (allowTouch)
			{
				Click(rect);
				backClicked = true;
			}
		}
		
		rect.x = W * RL_X;
		rect.y = H * RL_Y;
		rect.width = W * RL_W;
		rect.height = H * RL_H;
		if (playClicked)
		{
			Color old = GUI.color;
			GUI.color = buttonColor;
			UpdateRect(rect);
			GUI.Button(current, "Play", MainMenuManager.Options.rbBtnStyle);
			GUI.color = old;
		}
		else if (GUI.Button(rect, "Play", MainMenuManager.Options.rbBtnStyle))
		{
			if (allowTouch)
			{
				Click(rect);
				playClicked = true;
			}
		}
	}
	
	private void _Initialize(){
		_instance.backButton.registerInput = true;
		_instance.backButton.onInput       = new OTObject.ObjectDelegate( OnInputBackButton );
	}
	
	private void _InitializeButtons(){
		// Finds the two game sprites by object name and routes their input to OnGame1 and OnGame2.
		OTSprite Game1 = GameObject.Find("Game1").GetComponent<OTSprite>();
		Game1.registerInput = true;
		Game1.onInput = new OTObject.ObjectDelegate(OnGame1);
		
		OTSprite Game2 = GameObject.Find("Game2").GetComponent<OTSprite>();
		Game2.registerInput = true;
		Game2.onInput = new OTObject.ObjectDelegate(OnGame2);
	}
	
	private string GameText (int num)
	{
		return gameTexts[num - 1];
	}
}
