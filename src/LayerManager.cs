/*
 * Switches between full-screen menu layers, such as the main menu, challenges, endless, nap and
 * gallery layers, and hides each switch behind a fade overlay. The inspector-assigned layers are
 * reached through static wrappers that forward to the single instance stored in Awake. Start hides
 * and sizes every layer, starts a fade, and builds a state machine that Update then ticks every
 * frame. A switch deactivates the current layer, activates the new one at the camera position and
 * refreshes gallery or challenge images, using one of three timings: instant, short fade or long
 * fade.
 */
using UnityEngine;
using System.Collections;

public class LayerManager : MonoBehaviour {

	public OTFilledSprite backgroundLayer;
	public OTObject mainMenuLayer;
	public OTObject challengeLayer;
	public OTObject endlessLayer;
	public OTObject blockedInfoLayer;
	public OTObject takeANapLayer;
	public OTObject wheelInfoLayer;
	public OTObject galleryLayer;
	public OTObject fadeLayer;
	public Texture backTexture;
	
	/// <summary>
	/// Set in Awake; every static member reads through it, so static calls made before this
	/// component's Awake reach a null instance.
	/// </summary>
	static LayerManager _instance = null;
	/// <summary>
	/// Created in Start, so SChangeState, ChangeState and Update rely on Start having run.
	/// </summary>
	FiniteStateMachine<LayerManager> FSM;
	bool initialized = false;
	/// <summary>
	/// The layer that the next switch deactivates; Start points it at the main menu layer.
	/// </summary>
	OTObject currentLayer;
	
	public static void SChangeState(FSMState<LayerManager> e) {_instance.ChangeState(e);}
	public void ChangeState(FSMState<LayerManager> e) { FSM.ChangeState(e); }
	
	// CALLS
	
	public static void SetBackground(string bcName) {_instance._SetBackground(bcName);}
	public static void SetIntroBackground() {_instance._SetIntroBackground();}
		
	public static void HideLayers() {_instance._HideLayers();}
	public static void FadeScreen() {_instance._FadeScreen();}
	
		
	/// <summary>
	/// ShowLayer and SwitchToLayer start a coroutine on this component, so the caller does not wait
	/// for the swap.
	/// </summary>
	public static void ShowLayer(OTObject newLayer) {_instance._ShowLayerCor(newLayer);}
	public static void SwitchToLayerInstant(OTObject newLayer) {_instance._SwitchToLayerInstant(newLayer);}
	public static void SwitchToLayer(OTObject newLayer) {_instance._SwitchToLayerCor(newLayer);}
	/// <summary>
	/// Returns the enumerator without starting it; the caller has to yield on it or pass it to
	/// StartCoroutine, or nothing happens.
	/// </summary>
	public static IEnumerator SwitchToLayerCor(OTObject newLayer) {return _instance._SwitchToLayer(newLayer);}
	
	#region -- Awake --
	void Awake () {
		_instance = this;
	}
	#endregion
	
	
	
	#region -- Start --
	/// <summary>
	/// Order matters: layers are deactivated and parked first, then sized, and only then is the
	/// state machine built with MainMenu.Instance as the state it is configured with.
	/// </summary>
	void Start () {
		if(!initialized) {
			HideLayers();
			Initialize();
		}
		_FadeScreen();
		FSM = new FiniteStateMachine<LayerManager>();
		FSM.Configure(_instance, MainMenu.Instance);
		currentLayer = MainMenuLayer;
	}
	#endregion
	
	
	
	#region -- Initialize --
	void Initialize () {
		_InicializeLayers();
		initialized = true;
	}
	#endregion
	
	
	#region -- getters - setters --
	
	#region -- currentLayer gs --
	public static OTObject CurrentLayer {get {return _instance.currentLayer;}}
	#endregion
	
	#region -- challengeLayer gs --
	public static OTObject ChallengeLayer {
		get {return _instance.challengeLayer;}
		set {_instance.challengeLayer = value;}
	}
	#endregion
	
	#region -- background gs --
	public static OTFilledSprite BackgroundLayer {
		get {return _instance.backgroundLayer;}
		set {_instance.backgroundLayer = value;}
	}
	#endregion
	
	#region -- mainMenuLayer gs --
	public static OTObject MainMenuLayer {
		get {return _instance.mainMenuLayer;}
		set {_instance.mainMenuLayer = value;}
	}
	#endregion
	
	#region -- EndlessLayer gs --
	public static OTObject EndlessLayer {
		get {return _instance.endlessLayer;}
		set {_instance.endlessLayer = value;}
	}
	#endregion
	
	#region -- BlockedInfo gs --
	public static OTObject BlockedInfoLayer {
		get {return _instance.blockedInfoLayer;}
		set {_instance.blockedInfoLayer = value;}
	}
	#endregion
	
	#region -- takeANap gs --
	public static OTObject TakeANapLayer {
		get {return _instance.takeANapLayer;}
		set {_instance.takeANapLayer = value;}
	}
	#endregion
	
	#region -- galleryLayer gs --
	public static OTObject GalleryLayer {
		get {return _instance.galleryLayer;}
		set {_instance.galleryLayer = value;}
	}
	#endregion
	
	#region -- fadeLayer gs --
	public static OTObject FadeLayer {
		get {return _instance.fadeLayer;}
		set {_instance.fadeLayer = value;}
	}
	#endregion
	
	#region -- wheelInfoLayer gs --
	public static OTObject WheelInfo {
		get {return _instance.wheelInfoLayer;}
		set {_instance.wheelInfoLayer = value;}
	}
	#endregion
	
	#endregion
	
	#region -- private functions --
	
	#region -- InicializeLayers --
	/// <summary>
	/// Sizes each listed layer to the screen in pixels; the blocked-info and wheel-info layers are
	/// only hidden, not sized.
	/// </summary>
	void _InicializeLayers () {
		_InitBackgroundLayer();
		_InitMainMenuLayer();
		_InitChallengesLayer();
		_InitEndlessLayer();
		_InitTakeANapLayer();
		_InitDreamsGalleryLayer();
		_InitFadeLayer();
	}
	#endregion
	
	#region -- SetBackground --
	void _SetBackground (string bcName) {
		// The texture is looked up by name in AssetsManager, while the material reference is
		// always "Stage1" whatever name is passed.
		_instance.backgroundLayer.image = AssetsManager.GetTexture(bcName);
		_instance.backgroundLayer.materialReference = "Stage1";
	}
	#endregion
	
	#region -- FadeScreen --
	void _FadeScreen() {
		fadeLayer.GetComponent<FadeManager>().FadeScreen();
	}
	#endregion
	
	#region -- ShowLayer --
	void _ShowLayerCor(OTObject newLayer) {StartCoroutine(_ShowLayer(newLayer));}
	void _SwitchToLayerCor(OTObject newLayer) {StartCoroutine(_SwitchToLayer(newLayer));}
	/// <summary>
	/// Timeline: fade starts, then after 0.2 s the old layer is hidden and the new one is placed at
	/// the view. After another 0.1 s images refresh, and the overlay fades out over 0.3 s, about
	/// 0.3 s after the call.
	/// </summary>
	IEnumerator _ShowLayer(OTObject newLayer) {
		fadeLayer.GetComponent<FadeManager>().FadeScreen();	
		yield return new WaitForSeconds(0.2f);
		if(currentLayer != null) {
			HideLayer(currentLayer);
		}
		currentLayer = newLayer;
		newLayer.gameObject.SetActiveRecursively(true);
		newLayer.position = OT.view.position;
		yield return new WaitForSeconds(0.1f);
		if(newLayer == galleryLayer) {
			GalleryMenuManager.UpdateImages();
		}
		else if(newLayer == challengeLayer) {
			ChallengeMenuManager.UpdateImages();
		}
		fadeLayer.GetComponent<FadeManager>()._FadeOut(0.3f);
	}
	#endregion
	
	#region -- SwitchToLayer --
	/// <summary>
	/// Timeline: wait 0.4 s, fade in over 0.3 s, then wait 0.4 s (time + 0.1) so the overlay is
	/// fully opaque before the swap. After 0.1 s more, speeds are fixed and images refreshed, and
	/// fade-out begins about 0.9 s after the call.
	/// </summary>
	IEnumerator _SwitchToLayer(OTObject newLayer) {
		
		yield return new WaitForSeconds(0.4f);
		float time = 0.3f;
		fadeLayer.GetComponent<FadeManager>()._FadeIn(time);
		
		Vector3 viewPos = OT.view.position;
		yield return new WaitForSeconds(time + 0.1f);
		HideLayer(currentLayer);
		currentLayer = newLayer;
		newLayer.gameObject.SetActiveRecursively(true);
		newLayer.position = OT.view.position;
		yield return new WaitForSeconds(0.1f);
		// Only this path calls MainMenuManager.FixSpeeds, after the new layer is active.
		MainMenuManager._instance.FixSpeeds();
		if(newLayer == galleryLayer) {
			GalleryMenuManager.UpdateImages();
		}
		else if(newLayer == challengeLayer) {
			ChallengeMenuManager.UpdateImages();
		}
		fadeLayer.GetComponent<FadeManager>()._FadeOut(time);
	}
	#endregion
	
	#region -- SwitchToLayerInstant --
	/// <summary>
	/// Same swap as the faded versions, but it happens in the calling frame with no overlay and no
	/// delay.
	/// </summary>
	void _SwitchToLayerInstant(OTObject newLayer) {
		if(currentLayer != null) {
			HideLayer(currentLayer);
		}
		currentLayer = newLayer;
		newLayer.gameObject.SetActiveRecursively(true);
		newLayer.position = OT.view.position;
		if(newLayer == galleryLayer) {
			GalleryMenuManager.UpdateImages();
		}
		else if(newLayer == challengeLayer) {
			ChallengeMenuManager.UpdateImages();
		}
		
	}
	#endregion
	#region -- SetIntroBackground --
	/// <summary>
	/// Restores the inspector texture; the material reference set by _SetBackground is left
	/// unchanged.
	/// </summary>
	void _SetIntroBackground () {
		_instance.backgroundLayer.image = backTexture;
	}
	#endregion
	
	#region -- Update --
	void Update () {
		FSM.Update();
	}
	#endregion
	
	#region -- InitBackgroundLayer --
	/// <summary>
	/// Stops scrolling, fills the whole screen in pixels from the origin, and places the layer at
	/// depth 1000.
	/// </summary>
	void _InitBackgroundLayer () {
		backgroundLayer.scrollSpeed = new Vector2(0, 0);
		backgroundLayer.size 		= new Vector2(Screen.width, Screen.height);
		backgroundLayer.fillSize 	= new Vector2(Screen.width, Screen.height);
		backgroundLayer.position 	= Vector2.zero;
		backgroundLayer.depth		= 1000;
	}
	#endregion
	
	#region -- InitMainMenuLayer --
	void _InitMainMenuLayer () {
		mainMenuLayer.size = new Vector2(Screen.width, Screen.height);
	}
	#endregion
	
	#region -- InitChallengesLayer --
	void _InitChallengesLayer () {
		challengeLayer.size = new Vector2(Screen.width, Screen.height);
	}
	#endregion
	
	#region -- InitDreamsGalleryLayer --
	void _InitDreamsGalleryLayer () {
		galleryLayer.size = new Vector2(Screen.width, Screen.height);
	}
	#endregion
		
	#region -- InitTakeANapLayer --
	void _InitTakeANapLayer () {
		takeANapLayer.size = new Vector2(Screen.width, Screen.height);
	}
	#endregion
	
	#region -- InitEndlessLayer --
	void _InitEndlessLayer () {
		endlessLayer.size = new Vector2(Screen.width, Screen.height);
	}
	#endregion
	
	#region -- InitFadeLayer --
	void _InitFadeLayer () {
		fadeLayer.size = new Vector2(Screen.width, Screen.height);
	}
	#endregion
	
	#region -- HideLayers --
	/// <summary>
	/// Each layer is deactivated and moved to the start position supplied by its menu manager. The
	/// fade and background layers are not touched, so the fade can still run afterward.
	/// </summary>
	void _HideLayers () {
		_instance.mainMenuLayer.gameObject.SetActiveRecursively(false);
		_instance.mainMenuLayer.position = MainMenuManager.BeginPosition;

		_instance.challengeLayer.gameObject.SetActiveRecursively(false);
		_instance.challengeLayer.position = ChallengeMenuManager.BeginPosition;
		
		_instance.endlessLayer.gameObject.SetActiveRecursively(false);
		_instance.endlessLayer.position = MainMenuManager.EndlessBeginPosition;

		_instance.takeANapLayer.gameObject.SetActiveRecursively(false);
		_instance.takeANapLayer.position = MainMenuManager.TakeANapBeginPosition;

		_instance.blockedInfoLayer.gameObject.SetActiveRecursively(false);
		_instance.blockedInfoLayer.position = MainMenuManager.BlockedBeginPosition;

		_instance.wheelInfoLayer.gameObject.SetActiveRecursively(false);
		_instance.wheelInfoLayer.position = ChallengeMenuManager.WheelInfoBeginPosition;
		
		_instance.galleryLayer.gameObject.SetActiveRecursively(false);
		_instance.galleryLayer.position = GalleryMenuManager.BeginPosition;
	}
	#endregion
	
	#region -- HideLayer --
	/// <summary>
	/// Deactivates the layer only; unlike _HideLayers, it does not reset its position.
	/// </summary>
	void HideLayer (OTObject layer) {
		layer.gameObject.SetActiveRecursively(false);
	}
	#endregion
	
	#endregion
}
