/*
 * Shows the game-over screen as one shared FSM state. Enter shows the game-over background, moves
 * the camera to it and hides a continue layer; Execute makes that layer pulse; Exit moves the
 * camera back and hides both. Two buttons, wired when first found, either load the main menu scene
 * or switch the manager to the menu state.
 */
using UnityEngine;

public sealed class FlowGameOver : FSMState<GameManager>
{
	private static readonly FlowGameOver instance = new FlowGameOver();
	
	private OTFilledSprite _gameOverBackground;
	
	private OTFilledSprite _gameBackgorund;
	
	private OTSprite _wakeUpButton;
	private OTSprite _fallASleep;
	
	private OTFilledSprite	continueLayer;
	
	private float imageTime;

	private float		_waitTime;
	private float 		_deltaTime;
	
	private bool		fadein 			= true;
	
	static FlowGameOver()
	{
	}
	
	FlowGameOver()
	{
	}

	public static FlowGameOver Instance
	{
		get
		{
			return instance;
		}
	}
	
	public override void Enter(GameManager gManager)
	{
		// After the last level, the current level wraps back to the first.
		if(LevelManager.actualLevel == Utils.LEVEL.END_LEVEL)
		{
			LevelManager.actualLevel = Utils.LEVEL.LEVEL_1;
		}
		
		GameManager.GetBackground().tintColor = Color.white;
		
		LineManager.DestroyImmediatelyAllLine(true);

		// The continue layer is looked up once and kept; it must exist in the scene under this
		// exact path.
		if(continueLayer == null)
		{
			continueLayer = GameObject.Find("/ContinueExit-GameOver-Layer").GetComponent<OTFilledSprite>();
			continueLayer.scrollSpeed = new Vector2(0.0f, 0.0f);	
			continueLayer.size = new Vector2(Screen.width, Screen.height);	
			continueLayer.renderer.enabled = false;
		}

		imageTime = 0;
		fadein = true;
		_waitTime = 0.0f;

		_FindObject();
		if(_gameOverBackground != null)
		{
			_gameOverBackground.size = new Vector2(Screen.width,Screen.height);
			OT.view.position = _gameOverBackground.position;
		}
	}
	
	public override void Execute(GameManager gManager)
	{
		_deltaTime = Time.deltaTime;
		
		// imageTime counts a 0.5 second delay, then is set to -1 to mark that the pulse has
		// started. Each fade moves half the frame time, so going from 0 to 1 takes 2 seconds, and
		// the layer then holds for 1 second before fading the other way. The exact comparisons
		// with 1 and 0 hold because Min and Max clamp to those values.
		if(imageTime >= 0.0f)
		{
			imageTime += _deltaTime;
			if(imageTime > 0.5f)
			{
				imageTime = -1.0f;
				
				continueLayer.alpha = 0.0f;
				
				continueLayer.renderer.enabled = true;
			}
		} else {	
			if(fadein) 
			{
				continueLayer.alpha = Mathf.Min(1.0f, continueLayer.alpha + _deltaTime / 2.0f);

				if(continueLayer.alpha == 1.0f)
				{
					_waitTime += _deltaTime;
					if(_waitTime > 1.0f)
					{
						fadein = false;
						_waitTime = 0.0f;
					}
				}
			}
			else 
			{
				continueLayer.alpha = Mathf.Max(0.0f, continueLayer.alpha - _deltaTime / 2.0f);

				if(continueLayer.alpha == 0.0f)
				{
					_waitTime += _deltaTime;
					if(_waitTime > 1.0f)
					{
						fadein = true;
						_waitTime = 0.0f;
					}
				}
			}
		}
	}
	
	public override void Exit(GameManager gManager)
	{
		if(_gameBackgorund != null)
		{
			OT.view.position = _gameBackgorund.position;
		}
		
		_gameOverBackground.gameObject.SetActiveRecursively(false);
		continueLayer.renderer.enabled = false;
	}
	
	private void _FindObject()
	{
		_gameOverBackground = GameManager.GameOverBackground;
		_gameOverBackground.gameObject.SetActiveRecursively(true);
		
		// Scene objects are looked up once and kept, while the game-over background is re-read
		// from GameManager and reactivated on every call.
		if(_gameBackgorund == null)
		{
			_gameBackgorund = GameObject.Find("background").GetComponent<OTFilledSprite>();
		}
		
		if(_wakeUpButton == null)
		{
			_wakeUpButton =  GameObject.Find("WakeUpButtonGameOver").GetComponent<OTSprite>();
			if(_wakeUpButton != null)
			{
				_wakeUpButton.onInput = OnWakeUpInput;
			}
		}
		
		if(_fallASleep == null)
		{
			_fallASleep =  GameObject.Find("FallASleepButtonGameOver").GetComponent<OTSprite>();
			if(_fallASleep != null)
			{
				_fallASleep.onInput = OnFallASleepInput;
			}
		}
	}

	public void OnWakeUpInput(OTObject owner)
    {
		// CanDrawn gates the tap and is cleared right after acting, so a second tap does nothing
		// until it is set again.
		if(StateGPManager.CanDrawn())
		{
			AudioManager.Instance.PlaySound(AudioManager.SOUND_PLAY.MENU_TAP, false);
			LoadingManager.LoadScene("MainMenu");
			StateGPManager.SetCanDrawn(false);
		}
    }
	
	public void OnFallASleepInput(OTObject owner)
    {
		// Same gate as OnWakeUpInput, but this switches state within the current scene instead of
		// loading another.
		if(StateGPManager.CanDrawn())
		{
			AudioManager.Instance.PlaySound(AudioManager.SOUND_PLAY.MENU_TAP, false);
			GameManager.SChangeState(Menu.Instance);
			StateGPManager.SetCanDrawn(false);
		}
    }
}
