/*
 * Game-over screen for the game manager. Enter clears the play field, records a strictly higher
 * score for the current level and saves the stats. It also counts minigame plays so a rating
 * prompt shows every third play, and otherwise offers a donation prompt after a completed
 * challenge. OnGUI fades a full-screen window in and out and draws the title, the score or
 * challenge result, and the Exit and Again buttons. A press starts a bounce-and-blink animation
 * that Execute advances; when it ends, ClickCallback starts the fade-out, and at the end of the
 * fade AfterFade restarts play or loads the main menu. allowTouch is the shared gate that keeps
 * input out while a fade or press animation runs.
 */
using UnityEngine;
using smartLib;
using U3DXT.iOS.GUI;

public sealed class FlowGameOverRestart : FSMState<GameManager>
{
    private static readonly FlowGameOverRestart instance = new FlowGameOverRestart();
	/// <summary>
	/// Set outside this class. For a challenge, true shows "Challenge failed!", skips the donation
	/// prompt and keeps the Again button on screen.
	/// </summary>
	public static bool badComplete = false;

    private FlowGameOverRestart() { }
    static FlowGameOverRestart() { }
	
	/// <summary>
	/// Virtual GUI resolution: every layout fraction below is multiplied by W or H. For example,
	/// BACK_Y 0.88 puts Exit at 0.88 × 960 = 844.8.
	/// </summary>
	public float W = 640.0f, H = 960.0f;
	
	/// <summary>
	/// Each group is x, y, width and height, given as fractions of W and H.
	/// </summary>
	public float TITLE_X = 0.19f,   TITLE_Y = 0.37f,    TITLE_W = 0.75f,    TITLE_H = 0.08f;
	public float TEXT_X  = 0.25f,   TEXT_Y  = 0.385f,   TEXT_W  = 0.60f,    TEXT_H  = 0.30f;
	
	public float BACK_X  = 0.0f,    BACK_Y  = 0.88f,    BACK_W  = 0.38f,    BACK_H  = 0.12f;
    public float RL_X    = 0.62f,    RL_Y    = 0.88f,  RL_W    = 0.38f,  RL_H    = 0.12f;
	
	private Rect rect;
	private Rect current = new Rect();
	private Color color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	private Color buttonColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    private Color recordColor = new Color(1.0f, 0.8f, 0.7f, 1.0f);
	
	/// <summary>
	/// Seconds that a pressed button animates before its action fires.
	/// </summary>
	private float clickDuration = 0.4f;
    private float recordDuration = 0.8f;
	
	/// <summary>
	/// Cleared during fade-in and while a press animates. Restored when the fade-in ends, when a
	/// press animation completes, or when the mouse is up outside a fade-in.
	/// </summary>
	private bool allowTouch = true;
	private bool _isTouched = false;
    private bool _firstClicked = false;
	private bool _unlockedLevel = false;
	
	private bool requested = false;
	
	private float clickTime = 0.0f;
	private float lastProgress = 0.0f;
    private float recordTime = 0.0f;
	
	private bool  playClicked = false;
	private bool  backClicked = false;
	
	private float fadeDuration = 0.3f;
	private bool  fadingIn  = false;
	private bool  fadingOut = false;
	private float fadeTime  = 0.0f;
	
	/// <summary>
	/// Action that AfterFade runs once the fade-out completes: "restart" or "exit".
	/// </summary>
	private string afterFade = string.Empty;

    private bool newRecord = false;
	
	/// <summary>
	/// Only starts the fade-out; leaving happens later, when OnGUI sees the fade finish and calls
	/// AfterFade.
	/// </summary>
	public void Close() {
		fadingOut = true;
		fadeTime  = 0.0f;
		afterFade = "exit";
	}
	
	public void Play() {
		fadingOut = true;
		fadeTime  = 0.0f;
		afterFade = "restart";
	}

    /// <summary>
    /// These counters live on the single shared instance, so they carry over between games; each
    /// goes back to zero when it reaches three.
    /// </summary>
    private int _game1PlayCount = 0;
    private int _game2PlayCount = 0;
	
	public static FlowGameOverRestart Instance 
	{
	    get 
        {
		    return instance;
	    }
	}

    void OnAlertDismissed(object sender, AlertViewDismissedEventArgs e)
    {
        if (e.selectedButtonTitle == "Sure")
        {
            PlayerStatInfo.sceneBeforeDonateScene = "MainMenu";
            Application.LoadLevel("ShopScene");
        }
    }

    /// <summary>
    /// Skipped if the player owns any store item. Choosing the first dialog button records MainMenu
    /// as the return scene and loads the shop.
    /// </summary>
    void ShowDonateAlert()
    {
        if (StoreAssets.OwnsAtLeastOneItem())
        {
            return;
        }

        DialogManager.Instance.SetLabel("Sure", "I'm too poor", "OK");
        DialogManager.Instance.ShowSelectDialog("Donate", "You've come so far... maybe you should consider a symbolic donation?", delegate(bool result)
        {
            if (result)
            {
                PlayerStatInfo.sceneBeforeDonateScene = "MainMenu";
                Application.LoadLevel("ShopScene");
            }
        });
    }

    public override void Enter(GameManager gManager)
    {
       // Wraps END_LEVEL to LEVEL_1, so the score lookup and save below use LEVEL_1.
       if(LevelManager.actualLevel == Utils.LEVEL.END_LEVEL)
        {
			LevelManager.actualLevel = Utils.LEVEL.LEVEL_1;
        }

        GameManager.DestroyAllElementsImmediately();
        LineManager.DestroyImmediatelyAllLine(true);
        GUIManager.HideHUD();
		
		allowTouch = false;
		fadingIn   = true;
		fadingOut  = false;
        fadeTime   = 0.0f;

        newRecord = false;

        // update stats
        int oldScore = PlayerStatInfo.GetScore(LevelManager.actualLevel);
        if (PlayerStatInfo.Score > oldScore)
        {
            newRecord = true;
            PlayerStatInfo.SetScore(LevelManager.actualLevel, PlayerStatInfo.Score);
            if(LevelManager.actualLevel == Utils.LEVEL.MINIGAME_1)
            {
                PlayerStatInfo.SetGameCenterNapScore(PlayerStatInfo.Score);
            }
            else if(LevelManager.actualLevel == Utils.LEVEL.MINIGAME_2)
            {
                PlayerStatInfo.SetGameCenterSlumberScore(PlayerStatInfo.Score);
            }
            else if(LevelManager.actualLevel == Utils.LEVEL.ENDLESS)
            {
                PlayerStatInfo.SetGameCenterEndlesScore(PlayerStatInfo.Score);
            }
        }
        PlayerStatInfo.SaveStatInfo();

        if(LevelManager.actualLevel == Utils.LEVEL.MINIGAME_1)
        {
            _game1PlayCount++;
        }
        else if(LevelManager.actualLevel == Utils.LEVEL.MINIGAME_2)
        {
            _game2PlayCount++;
        }

        // Only one prompt shows per entry: the first counter at three wins, and the donation
        // prompt appears only when neither rating prompt fires.
        if (_game1PlayCount >= 3)
        {
            AppiraterBinding.Show();
            _game1PlayCount = 0;
        }
        else if (_game2PlayCount >= 3)
        {
            AppiraterBinding.Show();
            _game2PlayCount = 0;
        }
        else if (LevelManager.isChallenge && !badComplete)
        {
            ShowDonateAlert();
        }
    }
	
	/// <summary>
	/// Moves the button down and back up in GUI space. At progress 0.5 it drops 0.01 × 960 × 0.5 =
	/// 4.8 units; at 0 and 1 it sits at rest.
	/// </summary>
	void UpdateRect(Rect r) {
		current.Set(r.x, r.y, r.width, r.height);
		float progress = clickTime / clickDuration;
		current.y -= progress <= 0.5f ? -0.01f * H * progress : -0.01f * H * (1.0f - progress);
	}
	
	void Click(Rect r) {
        AudioManager.Instance.PlaySound(AudioManager.SOUND_PLAY.MENU_TAP, false);
		allowTouch = false;
		clickTime = 0.0f;
		current.Set(r.x, r.y, r.width, r.height);
	}
	
	void ClickCallback() {
		if (playClicked) {
			Play();
		} else if (backClicked) {
			Close();
		}
	}
	
	/// <summary>
	/// Restart goes through the target state for challenges and straight to gameplay otherwise.
	/// Exit clears elements, restores slots only after a minigame or challenge, and loads the main
	/// menu.
	/// </summary>
	public void AfterFade() {
		if (afterFade == "restart") {
            if(LevelManager.isChallenge)
            {
                GUIManager.RestoreSlotsAfterMinigame();
                FlowChallenge.Instance.Reset(false);
                FlowChallenge.Instance.Play();
                GameManager.instance.ChangeState(Flow3Target.Instance);
            }
            else
            {
                GUIManager.RestoreSlotsAfterMinigame();
                Flow4Gameplay.Instance.Reset(false);
                Flow4Gameplay.Instance.Play();
                GameManager.instance.ChangeState(Flow4Gameplay.Instance);
            }
        } else if (afterFade == "exit") {
			newRecord = false;
			GameManager.DestroyAllElementsImmediately();
            if (LevelManager.isMiniGame || LevelManager.isChallenge)
            {
                GUIManager.RestoreSlotsAfterMinigame();
            }
            GUIManager.RestartPowerUp();
            GUIManager.HideHUD();
            LoadingManager.LoadScene("MainMenu");
		}
	}
	
	/// <summary>
	/// Alpha ramps linearly over fadeDuration, so 0.15 s into the fade-in it is 0.5. fadingOut is
	/// cleared before AfterFade, so a completed fade-out triggers it once.
	/// </summary>
	public override void OnGUI(GameManager game) {
		GUI.matrix = MainMenuManager.GUIMatrix;
		GUI.skin = MainMenuManager.Skin;
		
		rect.x      =  W * 0.0f;
		rect.y      =  H * 0.0f;
		rect.width  =  W * 1.0f;
		rect.height =  H * 1.0f;    	
		
		// The caller's GUI color is saved here and put back after the window, so the fade tint
		// applies only inside it.
		Color guiColor = GUI.color;
		
		if (fadingIn) {
			fadeTime += Time.deltaTime;
			color.a = Mathf.Min(1.0f, fadeTime / fadeDuration);
			if (fadeTime >= fadeDuration) {
				color.a = 1.0f;
				fadingIn = false;
				allowTouch = true;
			}
			GUI.color = color;
		} else if (fadingOut) {
			fadeTime += Time.deltaTime;
			color.a = Mathf.Max(0.0f, 1.0f - fadeTime / fadeDuration);
			if (fadeTime >= fadeDuration) {
				color.a = 0.0f;
				fadingOut = false;
				AfterFade();
			}
			GUI.color = color;
		}
		GUI.color = color;
		GUI.Window(0, rect, DoWindow, string.Empty);
		GUI.color = guiColor;
	}
	
	/// <summary>
	/// rect is reused for every element in turn. Challenges outside the two minigames get no title
	/// line.
	/// </summary>
	void DoWindow(int windowId) {

		rect.x      =  W * TITLE_X;
		rect.y      =  H * TITLE_Y;
		rect.width  =  W * TITLE_W;
		rect.height =  H * TITLE_H;
        if (LevelManager.actualLevel == Utils.LEVEL.MINIGAME_1)
        {
            GUI.Label(rect, "Your nap is over!");
        }
        else if (LevelManager.actualLevel == Utils.LEVEL.MINIGAME_2)
        {
            GUI.Label(rect, "Your slumber is over!");
        }
        else if (!LevelManager.isChallenge)
        {
            GUI.Label(rect, "Game Over!");
        }

        rect.x = W * TEXT_X;
        rect.y = H * TEXT_Y;
        rect.width = W * TEXT_W;
        rect.height = H * TEXT_H;
        if (!LevelManager.isChallenge)
        {
            GUI.Label(rect, "Score: " + PlayerStatInfo.Score);
            if (newRecord)
            {
                Color tempColor = GUI.color;
                GUI.color = recordColor;
                rect.x = W * TEXT_X;
                // Placed 0.1 × H = 96 units below the score line.
                rect.y = H * (TEXT_Y + 0.1f);
                rect.width = W * TEXT_W;
                rect.height = H * TEXT_H;
                GUI.Label(rect, "NEW RECORD!");
                GUI.color = tempColor;
            }
        }
        else
        {
            if (badComplete)
            {
                GUI.Label(rect, "Challenge failed!");
            }
            else
            {
                GUI.Label(rect, "Challenge completed!");
            }
        }
        rect.x      =  W * BACK_X;
		rect.y      =  H * BACK_Y;
		rect.width  =  W * BACK_W;
		rect.height =  H * BACK_H;
		// While its press animates, the button is drawn at the bouncing rect with blinking alpha,
		// and its result is ignored. Escape also counts as pressing Exit.
		if (backClicked) {
			Color contentColor = GUI.color;
			GUI.color = buttonColor;
			UpdateRect(rect);
			GUI.Button(current, "Exit", MainMenuManager.Options.lbBtnStyle);
			GUI.color = contentColor;		
		}
		else if (GUI.Button(rect, "Exit", MainMenuManager.Options.lbBtnStyle) || Input.GetKey(KeyCode.Escape)) {
			if(allowTouch) {
				Click(rect);
				backClicked = true;
			}
		}

        // A completed challenge offers only Exit. Again is drawn for a failed challenge and in
        // every other mode.
        if (LevelManager.isChallenge && !badComplete)
        {
            return;
        }

		rect.x      =  W * RL_X;
		rect.y      =  H * RL_Y;
		rect.width  =  W * RL_W;
		rect.height =  H * RL_H;
		if (playClicked) {
			Color prevColor = GUI.color;
			GUI.color = buttonColor;
			UpdateRect(rect);
			GUI.Button(current, "Again", MainMenuManager.Options.rbBtnStyle);
			GUI.color = prevColor;		
		}
		else if (GUI.Button(rect, "Again", MainMenuManager.Options.rbBtnStyle)) {
			if(allowTouch) {
				Click(rect);
				playClicked = true;
			}
		}
	}

    /// <summary>
    /// Triangle-wave alpha over recordDuration: x = 0 gives 1, x = 0.5 gives 0 and x = 0.75 gives
    /// 0.5, so "NEW RECORD!" blinks once every 0.8 s.
    /// </summary>
    public void UpdateRecordColor()
    {
        recordTime += UnityEngine.Time.deltaTime;
        if (recordTime > recordDuration)
        {
            recordTime = 0.0f;
        }

        float x = recordTime / recordDuration;
        recordColor.a = x > 0.5f ? x * 2.0f - 1.0f : (1.0f - x * 2.0f);
    }
	
	public override void Execute(GameManager game) {

        if (newRecord)
        {
            UpdateRecordColor();
        }
		
		if (playClicked || backClicked) {
			clickTime += Time.deltaTime;
			float progress = Mathf.Min(clickTime / clickDuration, 1.0f);
			// Same triangle wave as the record blink, with progress clamped at 1, so the button
			// ends fully opaque.
			buttonColor.a = progress > 0.5f ? progress * 2.0f - 1.0f : (1.0f - progress * 2.0f);
			// When the press animation ends, the chosen action starts the fade-out and the flags
			// clear, so the button is drawn normally again.
			if (clickTime > clickDuration) {
				ClickCallback();
				allowTouch = true;
				playClicked = false;
				backClicked = false;
			}
			lastProgress = progress;
		}
		
		// Releasing the mouse or touch re-enables input once the fade-in is over.
		if (Input.GetMouseButton(0) == false && !fadingIn) {
			allowTouch = true;
		}
    }

    /// <summary>
    /// Unpauses every remaining element and line drawing, and turns the pause button back on for
    /// the next state.
    /// </summary>
    public override void Exit(GameManager game)
    {
        var elements = GameManager.GetListElement();
        for (int i = 0; i < elements.Count; i++)
        {
            if (elements[i] != null)
            {
                elements[i].isPause = false;
            }
        }
        LineManager.IsPaused = false;

        MenuManager.PauseButtonActive(true);
    }
}
