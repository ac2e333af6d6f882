using UnityEngine;

/// <summary>
/// The Dreams scene's level menu and its HUD: the Into Dream, Wake Up and Shop buttons, the mana
/// text and the new spell notice, and the pause button shown during play.
/// </summary>
public class MenuManager : MonoBehaviour
{
	public static MenuManager instance = null;
	
	public OTSprite intoDreamButton;
	public OTSprite wakeUpButton;
	public OTSprite shoopButton;
	public OTSprite pauseButton;
	public TextMesh manaText;
	public OTSprite NewSpellInfo;
	
	// A button acts only after a press and a release on it.
	private bool firstTouch = false;
	private bool touched = false;
	private bool _isPauseActive = false;
	// Set once a game state has shown or hidden the HUD or the pause button.
	private bool _isHUDSet = false;
	private bool _isPauseSet = false;
	
	void Awake()
	{
		instance = this;
		
		intoDreamButton.onInput = OnInputIntoDreamButton;
		wakeUpButton.onInput = OnInputWakeUpButton;
		shoopButton.onInput = OnInputShoopButton;
		pauseButton.onInput = OnInputPauseButton;
	}
	
	/// <summary>
	/// Hides what no game state has set yet; the first state may have run first.
	/// </summary>
	void Start()
	{
		if(!_isHUDSet)
			_HideHUD();
		if(!_isPauseSet)
			_PauseButtonActive(false);
	}
	
	//---------------------------------------------------------------------
	
	public static TextMesh ManaText
	{
		get { return instance.manaText; }
	}
	
	public static OTSprite IntoDreamButton
	{
		get { return instance.intoDreamButton; }
	}
	
	public static OTSprite WakeUpButton
	{
		get { return instance.wakeUpButton; }
	}
	
	public static void ShowHUD()
	{
		instance._ShowHUD();
	}
	
	public static void HideHUD()
	{
		instance._HideHUD();
	}
	
	public static void PauseButtonActive(bool active)
	{
		instance._PauseButtonActive(active);
	}
	
	/// <summary>
	/// The app lost the screen or its sound: a running game is paused.
	/// </summary>
	public static void PauseOnNoSound()
	{
		if(instance._isPauseActive)
		{
			instance._Pause();
		}
	}
	
	//---------------------------------------------------------------------
	
	/// <summary>
	/// The shop button works once the shop is unlocked.
	/// </summary>
	private void _ShowHUD()
	{
		_isHUDSet = true;
		intoDreamButton.renderer.enabled = true;
		intoDreamButton.registerInput = true;
		wakeUpButton.renderer.enabled = true;
		wakeUpButton.registerInput = true;
		shoopButton.renderer.enabled = PlayerStatInfo.IsShoopUnlock;
		shoopButton.registerInput = PlayerStatInfo.IsShoopUnlock;
		manaText.text = PlayerStatInfo.Mana.ToString();
		manaText.renderer.enabled = true;
	}
	
	private void _HideHUD()
	{
		_isHUDSet = true;
		intoDreamButton.renderer.enabled = false;
		intoDreamButton.registerInput = false;
		wakeUpButton.renderer.enabled = false;
		wakeUpButton.registerInput = false;
		shoopButton.renderer.enabled = false;
		shoopButton.registerInput = false;
		manaText.renderer.enabled = false;
		NewSpellInfo.gameObject.active = false;
	}
	
	private void _PauseButtonActive(bool active)
	{
		_isPauseActive = active;
		_isPauseSet = true;
		pauseButton.renderer.enabled = active;
		pauseButton.registerInput = active;
	}
	
	/// <summary>
	/// Pauses whichever gameplay flow runs.
	/// </summary>
	private void _Pause()
	{
		_PauseButtonActive(false);
		if(GameManager.GetCurrentState == FlowChallenge.Instance)
		{
			FlowChallenge.Instance.Pause();
		}
		else
		{
			Flow4Gameplay.Instance.Pause();
		}
	}
	
	private bool _IsTap()
	{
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
			return true;
		}
		return false;
	}
	
	//---------------------------------------------------------------------
	
	public void OnInputIntoDreamButton(OTObject owner)
	{
		if(!Menu.Cantouch || !_IsTap())
			return;
		
		Menu.Cantouch = false;
		AudioManager.Instance.PlaySound(AudioManager.SOUND_PLAY.MENU_TAP, false);
		GameManager.SChangeState(Flow1BackgroundEnter.Instance);
	}
	
	public void OnInputWakeUpButton(OTObject owner)
	{
		if(!Menu.Cantouch || !_IsTap())
			return;
		
		Menu.Cantouch = false;
		AudioManager.Instance.PlaySound(AudioManager.SOUND_PLAY.MENU_TAP, false);
		PlayerStatInfo.SaveStatInfo();
		LoadingManager.LoadScene("MainMenu");
	}
	
	public void OnInputShoopButton(OTObject owner)
	{
		if(!Menu.Cantouch || !_IsTap())
			return;
		
		Menu.Cantouch = false;
		AudioManager.Instance.PlaySound(AudioManager.SOUND_PLAY.MENU_TAP, false);
		PlayerStatInfo.SaveStatInfo();
		LoadingManager.LoadScene("Shoop");
	}
	
	/// <summary>
	/// The tap that pauses draws no line.
	/// </summary>
	public void OnInputPauseButton(OTObject owner)
	{
		if(!_isPauseActive || !StateGPManager.CanDrawn() || !_IsTap())
			return;
		
		StateGPManager.SetCanDrawn(false);
		AudioManager.Instance.PlaySound(AudioManager.SOUND_PLAY.MENU_TAP, false);
		_Pause();
	}
}
