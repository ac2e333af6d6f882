/*
 * Runs the main menu scene. Start sizes and wires the menu buttons, places the spinning wheel
 * sprites, picks which layer to show and scales the particle effects to the screen width. After
 * that, Update spins the wheels of each unlocked mode every frame. The button handlers share two
 * touch flags, so an action fires only once a press and a release have both been seen. Every
 * handler except the back button does nothing while MainMenu.cantouch is false, and OnGUI
 * recomputes that flag on each pass from the options panel and the toast. Other code reaches the
 * single instance through static properties that read _instance, which Awake sets.
 */
using UnityEngine;
using System;
using System.Collections;

/*
	MainMenuManager class is used for FallAsleep layer. 
*/
public class MainMenuManager : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake. The static properties and Update all go through it, so they need Awake to have
	/// run first.
	/// </summary>
	public	static		MainMenuManager		_instance;
	
	public	ParticleEmitter sparks1;
	public	ParticleEmitter sparks2;
	
	public  OTObject	fallAsleepButton;
	public  OTSprite 	takeANapButton;
	public	OTSprite	challengesButton;
	public  OTSprite	endlessDreamButton;
	public  OTSprite	dreamGalleryButton;
	public  OTSprite 	facebookButton;
	public  OTSprite 	twitterButton;
	public  OTSprite 	optionsButton;
	public  OTSprite 	gameCenterButton;
	public  OTSprite 	donateButton;
	
	public FlowBuyFullVersion fullVersionScreen;
	
	public 	TextMesh 	levelText;
	
	public	OTObject	endlessDreamsLayerEnterButton;
	public  OTObject	takeANapLayerBackButton;
	public  OTObject	blockedLayerBackButton;
	
	public	Texture		takeANapBlockedTex;
	public	Texture		challengesBlockedTex;
	public 	Texture		endlessBlockedTex;
	
	public	Texture		takeANapUnlockedTex;
	public	Texture		challengesUnlockedTex;
	public  Texture		endlessUnlockedTex;
	
	/// <summary>
	/// Only the Facebook handler opens this link. The mailto links below are prebuilt,
	/// already-encoded strings passed straight to Application.OpenURL.
	/// </summary>
	private string		url="http://www.facebook.com/anotherdreamgame";
	private string		mailUrlAppstore = "mailto:?subject=Another%20Dream&body=I%20recommend%20you%20this%20unusual%20and%20beautiful%20game!%0A%0ACheck%20it%20on%20the%20App%20Store%3A%0Ahttp%3A%2F%2Fitunes.apple.com%2Fus%2Fapp%2Fanother-dream%2FidYOUR_APP_STORE_ID%0A%0AFollow%20on%20Facebook%3A%0Ahttp%3A%2F%2Fwww.facebook.com%2Fanotherdreamgame";
	private string		mailUrlAndroid = "mailto:?subject=Another%20Dream&body=I%20recommend%20you%20this%20unusual%20and%20beautiful%20game!%0A%0ACheck%20it%20on%20Google%20Play%3A%0Ahttp%3A%2F%2Fplay.google.com%2Fstore%2Fapps%2Fdetails%3Fid%3Dcom.evsanexmobile.anotherdream%0Aor%20iOS%20AppStore%3A%0Ahttps%3A%2F%2Fitunes.apple.com%2Fapp%2Fanother-dream%2FidYOUR_APP_STORE_ID%0A%0AFollow%20on%20Facebook%3A%0Ahttp%3A%2F%2Fwww.facebook.com%2Fanotherdreamgame";
	
	public OptionsManager options;
	public Toast toast;
	public GUISkin skin;
	
	/// <summary>
	/// Read once in Start to choose the starting layer, then cleared there, so a value set before
	/// the scene loads takes effect a single time.
	/// </summary>
	public static string switchToLayer = string.Empty;
	
	/// <summary>
	/// Layer positions captured in _Inicialize before SetActiveLayer moves the main menu layer.
	/// SetActiveLayer measures each wheel's vertical offset from _beginPosition.
	/// </summary>
	private Vector2 _beginPosition;
	private Vector2 _endlessBeginPosition;
	private Vector2 _takeANapBeginPosition;
	private Vector2	_blockedBeginPosition;
	
	/// <summary>
	/// Per-frame rotation steps for the wheels of each mode. A tap raises one to 250 so its wheel
	/// spins fast, and FixSpeeds puts all five back to 1.
	/// </summary>
	private float _speedCH = 1;
	private float _speedED = 1;
	private float _speedFA = 1;
	private float _speedTN = 1;
	private float _speedDR = 1;
	
	/// <summary>
	/// Reference resolution of the GUI layout. Start builds the GUI matrix by scaling from this
	/// size to the real screen.
	/// </summary>
	private float W = 640;
	private float H = 960;
	
	/// <summary>
	/// Found by name in _Inicialize, except _CHwheel1, which this code never assigns. That is why
	/// Update and SetActiveLayer check it for null.
	/// </summary>
	private OTSprite _FAwheel1;
	private OTSprite _FAwheel2;
	private OTSprite _CHwheel1;
	private OTSprite _CHwheel2;
	private OTSprite _DRwheel1;
	private OTSprite _DRwheel2;
	private OTSprite _EDwheel1;
	private OTSprite _EDwheel2;
	private OTSprite _TNwheel1;
	
	private static GameObject sparks;
	private static OTObject sparksHolder;
	
	/// <summary>
	/// Shared by every button handler. firstTouch records a mouse-down and touched a mouse-up, and
	/// an action runs only when both are set. Both are then cleared for the next tap.
	/// </summary>
	private bool firstTouch = false;
	private bool touched = false;
	private bool renderLocked = false;
	/// <summary>
	/// True from the moment ToastCor shows a message until the toast's onComplete calls
	/// OnToastComplete. While true, OnGUI blocks menu input.
	/// </summary>
	private bool renderingToast = false;
	private bool sparksInitialized = false;
	
	private Matrix4x4 matrix;
	
	private bool requested = false;
	private bool busy = false;
	private Rect rect;
	private static Action<bool> bb;
    private static Action<bool> bc;
    							  
	
	private void ShowAndroidWelcomeScreen()
	{
		// GetInt returns 0 when the key is missing, so the dialogs appear on the first run only.
		if(PlayerPrefs.GetInt("AndroidWelcomeScreenShowed")==0)
		{
			DialogManager.Instance.SetLabel("Yes", "No", "OK");
			// The second dialog opens from the first one's callback, whatever the result, so the
			// two messages always appear in order.
			DialogManager.Instance.ShowSubmitDialog("Hi", "We give you FULL game totally for FREE. No ads, no inapp payments. If you like the game, please rate us 5 stars and send the game to your friends, social media etc.", delegate(bool result) {
	            DialogManager.Instance.ShowSubmitDialog("Hi", "If you spend some good time with our game we'd appreciate any donation as we've spent lot of work creating Another Dream and we'd love to make Another Dream 2 :). Thanks, Evsanex Mobile Team", delegate(bool result2) {
	            });
	        });
			// Saved right after the dialogs are requested rather than when they close. Leaving
			// during the dialogs still counts as shown.
			PlayerPrefs.SetInt("AndroidWelcomeScreenShowed", 1);
		}
	}
	
	private void Start () 
	{
		// NOTE GŁÓWNA: Ustawiamy czas do normalnego bieg dla scen 
		Time.timeScale = 1f;
		
		/******************************************************/
		// NOTE: TEMP muzyka menu
		GameObject menu = GameObject.Find("MenuSounds");
		// Playback starts only when music is enabled and the sound is not already playing, so
		// re-entering the menu does not restart it.
		if(menu != null && PlayerStatInfo.IsMusicOn && !menu.GetComponent<AudioSource>().isPlaying)
		{
			menu.GetComponent<AudioSource>().Play();
		}
		/******************************************************/
		_Inicialize();
		// Must follow _Inicialize, which sets up the button references this method changes.
		_ChallengeButtonIntialize();
		
		/******************************************************/
		// NOTE: TEMP ustawianie widocznosci warstw
		SetActiveLayer();
		// SetActiveLayer needs the wheel references and _beginPosition that _Inicialize just
		// filled in.
		LayerManager.FadeScreen();

		/******************************************************/
		// NOTE: TEMP ustawienia animacji obiektow
		sparksHolder = GameObject.Find("SparksHolder").GetComponent<OTObject>();
		// Particle size follows the ratio of screen width to the design width. For a ratio of 2, a
		// start size of 100 becomes 200.
		sparksHolder.transform.particleSystem.startSize = 100f * (Screen.width/Utils.DestinityWidth);
		sparksHolder.transform.particleSystem.transform.localScale *= (Screen.width/Utils.DestinityWidth);
		// Scales GUI drawn in 640x960 units to the screen. On a 1280x1920 screen the scale is (2,
		// 2, 1).
		matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3 ((float)Screen.width / W, (float)Screen.height / H, 1f));
		
		/******************************************************/
		// NOTE: TEMP zmiana poziomu snu
		LevelManager.RevertTmpLevel();							// Wczytanie informacji o poziomie

		// A finished game is treated as a fresh start, so the label and the next Fall Asleep run
		// begin at level 1.
		if(LevelManager.actualLevel == Utils.LEVEL.END_LEVEL) {	// Zapobieganie sytuacji, gdy gracz przeszedl
			LevelManager.actualLevel = Utils.LEVEL.LEVEL_1;		// Gre
		}
		
		if(LevelManager.actualLevel==Utils.LEVEL.LEVEL_1) {
			levelText.text = "[START]";
		} else {
			// The enum value is zero-based, so a stored value of 2 is shown as "[LEVEL 3]".
			levelText.text="[LEVEL " + ((int)LevelManager.actualLevel + 1) +"]";
		}
		
		/******************************************************/
		// NOTE: TEMP ustawianie warstw
		LayerManager.HideLayers();
		
		// Any unrecognised value, including the empty string, falls through to the main menu
		// layer.
		if(switchToLayer == "ChallengeLayer") {
			LayerManager.ShowLayer(LayerManager.ChallengeLayer);
		} else if(switchToLayer == "EndlessLayer") {
			LayerManager.ShowLayer(LayerManager.EndlessLayer);
		} else if(switchToLayer == "TakeANapLayer") { 
			LayerManager.ShowLayer(LayerManager.TakeANapLayer);
		} else {
			LayerManager.ShowLayer(LayerManager.MainMenuLayer);
		}
		
		GUIManager.HideHUD();
		
		/******************************************************/
		// NOTE: TEMP wyczyszczenie zmiennej
		switchToLayer = string.Empty;
		
		/******************************************************/
		// NOTE: TEMP przekalkuwanie cząsteczek pod względem proporcji
		sparks1.minSize = sparks1.minSize * (Screen.width/Utils.DestinityWidth);
		// Size and lifetime of both emitters scale by the same width ratio as the sparks holder.
		sparks1.maxSize = sparks1.maxSize * (Screen.width/Utils.DestinityWidth);
		sparks1.minEnergy = sparks1.minEnergy * (Screen.width/Utils.DestinityWidth);
		sparks1.maxEnergy = sparks1.maxEnergy * (Screen.width/Utils.DestinityWidth);

		sparks2.minSize = sparks2.minSize * (Screen.width/Utils.DestinityWidth);
		sparks2.maxSize = sparks2.maxSize * (Screen.width/Utils.DestinityWidth);
		sparks2.minEnergy = sparks2.minEnergy * (Screen.width/Utils.DestinityWidth);
		sparks2.maxEnergy = sparks2.maxEnergy * (Screen.width/Utils.DestinityWidth);
		
		/******************************************************/
		// NOTE: TEMP ukrycie elementów
		gameCenterButton.visible = false;
		// Hidden and disabled here, although _Inicialize still wires its input handler.
		gameCenterButton.enabled = false;
		
		ShowAndroidWelcomeScreen();
	}
	
	// NOTE: TEMP tymczasowa aktualizacja
	private void Update()
	{
		if(!sparksInitialized) {
			sparksInitialized = true;
		}
		
		// Rotation advances by a fixed amount per frame, so spin speed depends on frame rate.
		// Secondary wheels turn at 0.3 in the opposite direction.
		_instance._FAwheel1.rotation -= _speedFA;
		_instance._FAwheel2.rotation += 0.3f;
		
		_instance._DRwheel1.rotation += _speedDR;
		_instance._DRwheel2.rotation -= 0.3f;
		
		// Wheels of locked modes stay still; _ChallengeButtonIntialize also hides their renderers.
		if(PlayerStatInfo.IsChallengesUnlock) {
			if(_instance._CHwheel1 != null) {
				_instance._CHwheel1.rotation -= _speedCH;
			}
			_instance._CHwheel2.rotation += _speedCH;
		}
		
		if(PlayerStatInfo.IsEndlessUnlock) {
			_instance._EDwheel1.rotation += _speedED;
			_instance._EDwheel2.rotation -= 0.3f;
		}
		
		if(PlayerStatInfo.IsTakeANapUnlock) {
			_instance._TNwheel1.rotation += _speedTN;
		}
	}
	
	private void Awake()
	{
		_instance = this;
	}
	
	private void OnGUI() 
	{
		GUI.skin = skin;
		GUI.matrix = matrix;
		
		// Recomputed on every GUI pass. Input is blocked while the options panel or a toast is
		// showing.
		MainMenu.cantouch = !(options.IsRenderingGUI() || renderingToast);
		
		options.RenderGUI();
		
		if(renderLocked)
		{
			GUI.Label(new Rect(0.5f * Screen.width, 0.5f * Screen.height, 0.3f * Screen.width, 0.1f*Screen.height),"this feature is locked!");
		}
	}
	
	public static void SpawnSparks(Vector3 pos)
	{
	}
	
	public static void SpawnSparks()
	{
		MenuSounds.PlayClickSound();
		
		// Sparks are placed at the current pointer position in world space, not at the button.
		Vector3 pos = (Vector3)OT.view.mouseWorldPosition;
		sparksHolder.transform.position = pos;
		sparksHolder.transform.particleSystem.Play();
	}
	
	/*
		MainMenu for Fall Asleep
	*/
	public static GUISkin Skin {
		get {
			return _instance.skin;
		}
	}
	
	public static Matrix4x4 GUIMatrix {
		get {
			return _instance.matrix;
		}
	}
	
	public static Toast Toast {
		get {
			return _instance.toast;
		}
	}
	
	/// <summary>
	/// Static wrappers that read or write the instance fields, so they are only valid after Awake.
	/// </summary>
	public static Vector2 BeginPosition {
		get	{
			return _instance._beginPosition;
		}
		set	{
			_instance._beginPosition = value;
		}
	}
	
	public static Vector2 EndlessBeginPosition {
		get	{
			return _instance._endlessBeginPosition;
		}
		set	{
			_instance._endlessBeginPosition = value;
		}
	}
	
	public static Vector2 TakeANapBeginPosition {
		get	{
			return _instance._takeANapBeginPosition;
		}
		set	{
			_instance._takeANapBeginPosition = value;
		}
	}
	
	public static Vector2 BlockedBeginPosition {
		get	{
			return _instance._blockedBeginPosition;
		}
		set	{
			_instance._blockedBeginPosition = value;
		}
	}
	
	public static OptionsManager Options {
		get {
			 return _instance.options;
		} 
		set {
			_instance.options = value;
		}
	}
	
	/// <summary>
	/// Lets other code refresh which mode buttons and wheels are shown after unlock flags change.
	/// </summary>
	public static void InitButtons()
	{
		_instance._ChallengeButtonIntialize();
	}
	
	public void OnInputFallAsleepButton(OTObject owner)
	{
		// The same press-then-release pattern repeats in the mode, gallery and social handlers
		// below. Because the flags are shared, the release may come through a different button's
		// handler than the press.
		if(!MainMenu.cantouch) return;
		
		if(Input.GetMouseButtonDown(0))
		{
			firstTouch = true;
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			touched = true;
		}
		
		if(touched && firstTouch)
		{
			firstTouch = false;
			touched = false;
			// Makes the Fall Asleep wheel spin fast during the transition. _WaitAndChange calls
			// FixSpeeds at its end to slow it again.
			_speedFA = 250;
			
			SpawnSparks();
			
			LayerManager.FadeLayer.registerInput = true;
			// A null layer tells _WaitAndChange to leave the menu and change the flow state
			// instead of showing another layer.
			StartCoroutine(_WaitAndChange(null));
		}
	}
	
	public void OnInputTakeANapButton(OTObject owner)
	{
		if(!MainMenu.cantouch) return;
		
		if(Input.GetMouseButtonDown(0))
		{
			firstTouch = true;
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			touched = true;
		}
		
		if(touched && firstTouch)
		{
			firstTouch = false;
			touched = false;
			SpawnSparks();
			
			// DEMO
			if(PlayerStatInfo.IsDemo)
			{
				StartCoroutine(PlayFullVersion());
			}
			else if(PlayerStatInfo.IsTakeANapUnlock)
			{
				_speedTN = 250;
				LayerManager.SwitchToLayer(LayerManager.TakeANapLayer);
			}
			else
			{
				StartCoroutine(ToastCor("Play more 'Fall Asleep' mode to unlock!"));
			}
		}
	}
	
	public IEnumerator PlayFullVersion()
	{
		float time = 0.3f;
		LayerManager.FadeLayer.GetComponent<FadeManager>()._FadeIn(time);
		// Waits a little longer than the fade, so the screen is fully covered before the
		// full-version screen is activated.
		yield return new WaitForSeconds(time + 0.1f);
		
		fullVersionScreen.gameObject.SetActiveRecursively(true);
		fullVersionScreen.position = OT.view.position;
		// Placed on the current view and sized to the whole screen in pixels.
		fullVersionScreen.size = new Vector2(Screen.width, Screen.height);
		LayerManager.FadeLayer.GetComponent<FadeManager>()._FadeOut(0.3f);
	}
	
	public void OnInputDonateButton(OTObject owner)
	{
		if(!MainMenu.cantouch) return;
		
		if(Input.GetMouseButtonDown(0))
		{
			firstTouch = true;
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			touched = true;
		}
		
		if(touched && firstTouch)
		{
			firstTouch = false;
			touched = false;
			SpawnSparks();
			StartCoroutine(ShowShopScene());
		}
	}
	
	private IEnumerator ShowShopScene()
	{
		GameObject.Find("FadeLayer").GetComponent<FadeManager>()._FadeIn(0.5f);
		
		// Waits twice the fade length before switching scenes.
		yield return new WaitForSeconds(1f);
		
		// Stored before loading, presumably so the shop knows which scene to return to.
		PlayerStatInfo.sceneBeforeDonateScene = "MainMenu";
		Application.LoadLevel("ShopScene");
	}
	
	public void OnInputChallengesButton(OTObject owner)
	{
		if(!MainMenu.cantouch) return;
		
		if(Input.GetMouseButtonDown(0))
		{
			firstTouch = true;
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			touched = true;
		}
		
		if(touched && firstTouch)
		{
			firstTouch = false;
			touched = false;
			SpawnSparks();
			
			if(PlayerStatInfo.IsChallengesUnlock)
			{
				_speedCH = 250;
				LayerManager.SwitchToLayer(LayerManager.ChallengeLayer);
			}
			else 
			{
				StartCoroutine(ToastCor("Play more 'Fall Asleep' mode to unlock!"));
			}
		}
	}
	
	public void OnInputEndlessDreamButton(OTObject owner)
	{
		if(!MainMenu.cantouch) return;
		
		if(Input.GetMouseButtonDown(0))
		{
			firstTouch = true;
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			touched = true;
		}
		
		if(touched && firstTouch)
		{
			firstTouch = false;
			touched = false;
			SpawnSparks();
			
			// DEMO
			if(PlayerStatInfo.IsDemo)
			{
				StartCoroutine(PlayFullVersion());
			}
			else if(PlayerStatInfo.IsEndlessUnlock)
			{
				_speedED = 250;
				LayerManager.SwitchToLayer(LayerManager.EndlessLayer);
			}
			else
			{
				StartCoroutine(ToastCor("Play more 'Fall Asleep' mode to unlock!"));
			}
		}
	}
	
	public IEnumerator ToastCor(string text)
	{
		// The short delay lets the tap's sparks and sound play before the message appears. Setting
		// renderingToast then blocks menu input.
		yield return new WaitForSeconds(0.3f);
		renderingToast = true;
		
		toast.SetText(text);
	}
	
	public void OnInputDreamGalleryButton(OTObject owner)
	{
		if(!MainMenu.cantouch) return;
		
		if(Input.GetMouseButtonDown(0))
		{
			firstTouch = true;
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			touched = true;
		}
		
		if(touched && firstTouch)
		{
			firstTouch = false;
			touched = false;
			_speedDR = 250;
			SpawnSparks();
			LayerManager.SwitchToLayer(LayerManager.GalleryLayer);
		}
	}
	
	public void OnInputFacebookButton(OTObject owner)
	{
		if(!MainMenu.cantouch) return;
		
		if(Input.GetMouseButtonDown(0))
		{
			firstTouch = true;
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			touched = true;
		}
		
		if(touched && firstTouch)
		{
			firstTouch = false;
			touched = false;
			SpawnSparks();
			Application.OpenURL(url);	// NOTE: otwieramy to samo url, bo na android mailUrl nie dziala dobrze
		}
	}
	
	public void OnInputGameCenterButton(OTObject owner)
	{
		if(!MainMenu.cantouch) return;
		
		if(Input.GetMouseButtonDown(0))
		{
			firstTouch = true;
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			touched = true;
		}
		
		if(touched && firstTouch)
		{
			firstTouch = false;
			touched = false;
			SpawnSparks();
			PlayerStatInfo.ShowLeaderboard();
		}
	}
	
	/// <summary>
	/// Logs the error when one is given, otherwise logs the result object.
	/// </summary>
	void completionHandler(string error, object result)
    {
        if (error != null)
        {
            Debug.LogError(error);
        }
        else
        {
            ResultLogger.logObject(result);
        }
    }
	
	public void OnInputTwitterButton(OTObject owner)
	{
		if(!MainMenu.cantouch) return;
		
		if(Input.GetMouseButtonDown(0))
		{
			firstTouch = true;
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			touched = true;
		}
		
		if(touched && firstTouch)
		{
			firstTouch = false;
			touched = false;
			// Opens the prebuilt mail link. Unlike the other handlers, this one spawns no sparks.
			Application.OpenURL(mailUrlAndroid);
		}
	}
	
	public void OnInputOptionsButton(OTObject owner)
	{
		// Acts on any input event from the button, without waiting for a press-and-release pair.
		if(!MainMenu.cantouch) return;
		
		SpawnSparks();
		options.Show();
	}
	
	/// <summary>
	/// Does not check MainMenu.cantouch. It hides every layer and shows the main menu layer at the
	/// current view position.
	/// </summary>
	public void OnInputBackButton(OTObject owner)
	{
		SpawnSparks();
		LayerManager.HideLayers();
		LayerManager.MainMenuLayer.gameObject.SetActiveRecursively(true);
		LayerManager.MainMenuLayer.position = OT.view.position;
	}
	
	public void DeleteProgress()
	{
		LevelManager.actualLevel = Utils.LEVEL.LEVEL_1;
		// Resets the level before the global reset. Stats are reset and saved only when the
		// PlayerStatInfo object exists in the scene.
		Utils.ResetGame();
		
		if(GameObject.Find("PlayerStatInfo")!=null)
		{
			PlayerStatInfo.Reset();
			PlayerStatInfo.SaveStatInfo();
		}
		
		PlayerSave.Save();
		levelText.text="[START]";
		// Refreshes the buttons so modes unlocked by old progress show as locked again.
		_ChallengeButtonIntialize();
	}
	
	public void FixSpeeds()
	{
		_speedCH = 1;
		_speedDR = 1;
		_speedED = 1;
		_speedFA = 1;
		_speedTN = 1;
	}
	
	public void SetActiveLayer() 
	{
		LayerManager.MainMenuLayer.position = OT.view.position;
			
		// Converts each wheel's design position to the screen and anchors it to the view. For
		// example, with view x 0, wheel x 100 and a screen 320 wide, 640/320 = 2, so x becomes 50.
		// Vertically, the wheel keeps its offset from the menu layer's original position.
		_FAwheel1.position = new Vector2((OT.view.position.x + _FAwheel1.position.x) / (640f / Screen.width), 
							(OT.view.position.y - (_beginPosition.y - _FAwheel1.position.y)) / (960f / Screen.height) );
		_FAwheel2.position = new Vector2((OT.view.position.x + _FAwheel2.position.x) / (640f / Screen.width), 
							(OT.view.position.y - (_beginPosition.y - _FAwheel2.position.y)) / (960f / Screen.height) );
		
		if(_CHwheel1!=null) {
			_CHwheel1.position = new Vector2((OT.view.position.x + _CHwheel1.position.x) / (640f / Screen.width), 
							   (OT.view.position.y - (_beginPosition.y - _CHwheel1.position.y)) / (960f / Screen.height) );
		}
		
		_CHwheel2.position = new Vector2((OT.view.position.x + _CHwheel2.position.x) / (640f / Screen.width), 
							(OT.view.position.y - (_beginPosition.y - _CHwheel2.position.y)) / (960f / Screen.height) );
		
		_DRwheel1.position = new Vector2((OT.view.position.x + _DRwheel1.position.x) / (640f / Screen.width), 
							(OT.view.position.y - (_beginPosition.y - _DRwheel1.position.y)) / (960f / Screen.height) );
		_DRwheel2.position = new Vector2((OT.view.position.x + _DRwheel2.position.x) / (640f / Screen.width), 
							(OT.view.position.y - (_beginPosition.y - _DRwheel2.position.y)) / (960f / Screen.height) );
		
		_EDwheel1.position = new Vector2((OT.view.position.x + _EDwheel1.position.x) / (640f / Screen.width), 
							(OT.view.position.y - (_beginPosition.y - _EDwheel1.position.y)) / (960f / Screen.height) );
		_EDwheel2.position = new Vector2((OT.view.position.x + _EDwheel2.position.x) / (640f / Screen.width), 
							(OT.view.position.y - (_beginPosition.y - _EDwheel2.position.y)) / (960f / Screen.height) );
		
		_TNwheel1.position = new Vector2((OT.view.position.x + _TNwheel1.position.x) / (640f / Screen.width), 
							(OT.view.position.y - (_beginPosition.y - _TNwheel1.position.y)) / (960f / Screen.height) );
	}
	
	private void _Inicialize()
	{
 		// Captured before SetActiveLayer moves the main menu layer, so these hold the layers'
 		// scene positions.
 		_instance._beginPosition = LayerManager.MainMenuLayer.position;
		_instance._blockedBeginPosition = LayerManager.BlockedInfoLayer.position;
		_instance._endlessBeginPosition = LayerManager.EndlessLayer.position;
		_instance._takeANapBeginPosition = LayerManager.TakeANapLayer.position;
		
		// Only the width is adjusted for aspect ratio; each button's height is unchanged.
		_instance.fallAsleepButton.size = new Vector2(Utils.ResizeElementToAspect(_instance.fallAsleepButton.size.x),
														   fallAsleepButton.size.y);
		_instance.takeANapButton.size = new Vector2(Utils.ResizeElementToAspect(_instance.takeANapButton.size.x),
														   takeANapButton.size.y);
		_instance.challengesButton.size = new Vector2(Utils.ResizeElementToAspect(_instance.challengesButton.size.x),
														   challengesButton.size.y);
		_instance.endlessDreamButton.size = new Vector2(Utils.ResizeElementToAspect(_instance.endlessDreamButton.size.x),
														   endlessDreamButton.size.y);
		_instance.dreamGalleryButton.size = new Vector2(Utils.ResizeElementToAspect(_instance.dreamGalleryButton.size.x),
														   dreamGalleryButton.size.y);
		
		// Routes each sprite's input callback to its handler. Both back buttons share one handler.
		fallAsleepButton.onInput = OnInputFallAsleepButton;
		takeANapButton.onInput = OnInputTakeANapButton;
		challengesButton.onInput = OnInputChallengesButton;
		donateButton.onInput = OnInputDonateButton;
		endlessDreamButton.onInput = OnInputEndlessDreamButton;
		dreamGalleryButton.onInput = OnInputDreamGalleryButton;
		facebookButton.onInput = OnInputFacebookButton;
		gameCenterButton.onInput = OnInputGameCenterButton;
		twitterButton.onInput = OnInputTwitterButton;
		optionsButton.onInput = OnInputOptionsButton;
		takeANapLayerBackButton.onInput = OnInputBackButton;
		blockedLayerBackButton.onInput = OnInputBackButton;
		
		// GameObject.Find returns only active objects, so these sprites must be active when Start
		// runs.
		_FAwheel1 = GameObject.Find("FAwheel1").GetComponent<OTSprite>();
		_FAwheel2 = GameObject.Find("FAwheel2").GetComponent<OTSprite>();
		_CHwheel2 = GameObject.Find("CHwheel2").GetComponent<OTSprite>();
		_DRwheel1 = GameObject.Find("DRwheel1").GetComponent<OTSprite>();
		_DRwheel2 = GameObject.Find("DRwheel2").GetComponent<OTSprite>();
		_EDwheel1 = GameObject.Find("EDwheel1").GetComponent<OTSprite>();
		_EDwheel2 = GameObject.Find("EDwheel2").GetComponent<OTSprite>();
		_TNwheel1 = GameObject.Find("TNwheel1").GetComponent<OTSprite>();
		
		// Replaces any inspector-assigned options and toast with components on this same object.
		_instance.options = GetComponent <OptionsManager>();
		
		_instance.toast = GetComponent<Toast>();
		_instance.toast.skin = skin;
		// The toast reports its end here, which clears renderingToast and lets menu input through
		// again.
		_instance.toast.onComplete = OnToastComplete;
	}
	
	private void OnToastComplete(Toast t)
	{
		renderingToast = false;
	}
	
	/// <summary>
	/// Shows the illustrated wheel artwork of each unlocked mode and the plain button for each
	/// locked one. Called from Start, InitButtons and DeleteProgress, so it runs each time unlock
	/// state may have changed.
	/// </summary>
	private void _ChallengeButtonIntialize()
	{
		float real = Time.realtimeSinceStartup;
		// NOTE: Po prostu pokaz dreamwheel CH tylko i tyle
		if(PlayerStatInfo.IsChallengesUnlock)
		{
			// When Challenges is unlocked its plain button is hidden and the wheel, eyes and label
			// take its place.
			challengesButton.renderer.enabled = false;
			
			GameObject.Find("CHwheel2").GetComponent<OTSprite>().renderer.enabled = true;
			GameObject.Find("CHwheel1").GetComponent<OTSprite>().renderer.enabled = true;
			GameObject.Find("eyes").GetComponent<OTSprite>().renderer.enabled = true;
			GameObject.Find("pictext-OnChallenges").GetComponent<OTSprite>().renderer.enabled = true;
		}
		else
		{
			challengesButton.renderer.enabled = true;
			
			GameObject.Find("CHwheel2").GetComponent<OTSprite>().renderer.enabled = false;
			GameObject.Find("CHwheel1").GetComponent<OTSprite>().renderer.enabled = false;
			GameObject.Find("eyes").GetComponent<OTSprite>().renderer.enabled = false;
			GameObject.Find("pictext-OnChallenges").GetComponent<OTSprite>().renderer.enabled = false;
		}
		
		if(PlayerStatInfo.IsTakeANapUnlock)
		{
			// Take A Nap swaps its texture rather than hiding its button, because the same sprite
			// stays tappable in both states.
			takeANapButton.image = _instance.takeANapUnlockedTex;	// Nie trzeba nic używać
			GameObject.Find("pictext-OnTakeANap").GetComponent<OTSprite>().renderer.enabled = true;
			GameObject.Find("klepsydra").GetComponent<OTSprite>().renderer.enabled = true;
			GameObject.Find("TNwheel1").GetComponent<OTSprite>().renderer.enabled = true;
		} 
		else
		{
			takeANapButton.image = _instance.takeANapBlockedTex;	// Nie trzeba nic używać
			GameObject.Find("pictext-OnTakeANap").GetComponent<OTSprite>().renderer.enabled = false;
			GameObject.Find("klepsydra").GetComponent<OTSprite>().renderer.enabled = false;
			GameObject.Find("TNwheel1").GetComponent<OTSprite>().renderer.enabled = false;
		}
		
		if(PlayerStatInfo.IsEndlessUnlock)
		{
			endlessDreamButton.renderer.enabled = false;
			GameObject.Find("EDwheel1").GetComponent<OTSprite>().renderer.enabled = true;
			GameObject.Find("pictext-OnEndlessDream").GetComponent<OTSprite>().renderer.enabled = true;
			GameObject.Find("EDwheel2").GetComponent<OTSprite>().renderer.enabled = true;
			GameObject.Find("television").GetComponent<OTSprite>().renderer.enabled = true;
		}
		else
		{
			endlessDreamButton.renderer.enabled = true;

			GameObject.Find("pictext-OnEndlessDream").GetComponent<OTSprite>().renderer.enabled = false;
			GameObject.Find("EDwheel2").GetComponent<OTSprite>().renderer.enabled = false;
			GameObject.Find("EDwheel1").GetComponent<OTSprite>().renderer.enabled = false;
			GameObject.Find("television").GetComponent<OTSprite>().renderer.enabled = false;
		}
	}
	 
	/// <summary>
	/// A null layer means leaving the menu. It adds an extra 0.3 s wait, then fades in over 0.25 s
	/// and waits 0.5 s before hiding the layers, about 0.8 s in all.
	/// </summary>
	private IEnumerator _WaitAndChange(OTObject layer)
	{
		if(layer == null) {
			yield return new WaitForSeconds(0.3f);
		}
		LayerManager.FadeLayer.GetComponent<FadeManager>()._FadeIn(0.25f);
		yield return new WaitForSeconds(0.5f);
		LayerManager.HideLayers();
		
		if(layer == null)
		{
			// Fades back out and hands control to the background menu flow state.
			LayerManager.FadeLayer.GetComponent<FadeManager>()._FadeOut(0.25f);
			LayerManager.SChangeState(Flow1BackgroundMenu.Instance);
		}
		else
		{
			// A non-null layer is shown at the view position while the fade is left covering the
			// screen.
			layer.gameObject.SetActiveRecursively(true);
			layer.position = OT.view.position;
		}
		
		// Resets every wheel speed to 1 at the end of either path.
		FixSpeeds();
	}
}
