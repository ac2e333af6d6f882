/*
 * Runs the in-game pause overlay as one shared object that is not a state class. Enter freezes the
 * line manager and listed elements and starts a 0.3-second fade-in; OnGUI draws a five-button
 * window each frame; Exit undoes the freezing. A pressed button plays a sound and a 0.4-second
 * blink, and only then does ClickCallback act. Resume and wake-up start a fade-out whose end calls
 * AfterFade.
 */
using UnityEngine;
using System.Collections.Generic;

public class PauseFlowState
{
    private static readonly PauseFlowState instance;

    private bool cantouch;

    public TextMesh levelText;

    /// <summary>
    /// Layout fields are fractions of the W by H reference size of 640 by 960. RESUME_Y of 0.31,
    /// for example, puts the Resume button at y 297.6 with a height of 76.8 and a width of 512.
    /// </summary>
    public float WINDOW_X;
    public float WINDOW_Y;
    public float WINDOW_W = 1f;
    public float WINDOW_H = 1f;

    public float RESUME_X = 0.15f;
    public float RESUME_Y = 0.31f;
    public float RESUME_W = 0.8f;
    public float RESUME_H = 0.08f;

    public float MUSIC_X = 0.15f;
    public float MUSIC_Y = 0.39f;
    public float MUSIC_W = 0.8f;
    public float MUSIC_H = 0.08f;

    public float SOUND_X = 0.15f;
    public float SOUND_Y = 0.47f;
    public float SOUND_W = 0.8f;
    public float SOUND_H = 0.08f;

    public float RESTART_X = 0.15f;
    public float RESTART_Y = 0.55f;
    public float RESTART_W = 0.8f;
    public float RESTART_H = 0.08f;

    public float WAKEUP_X = 0.15f;
    public float WAKEUP_Y = 0.63f;
    public float WAKEUP_W = 0.8f;
    public float WAKEUP_H = 0.08f;

    public float NEXTLEVEL_X = 0.15f;
    public float NEXTLEVEL_Y = 0.85f;
    public float NEXTLEVEL_W = 0.8f;
    public float NEXTLEVEL_H = 0.08f;

    public float W = 640.0f;
    public float H = 960.0f;

    /// <summary>
    /// Shared scratch rectangle: OnGUI sets it to the window, then DoWindow overwrites it with each
    /// button in turn, so it is rebuilt every frame.
    /// </summary>
    Rect rect;

    bool fadingIn;
    bool fadingOut;
    float fadeTime;
    float fadeDuration = 0.3f;
    /// <summary>
    /// Names the action AfterFade runs when the fade-out ends, "resume" or "exit". Any other value,
    /// including the initial null, makes the fade-out end with no action.
    /// </summary>
    string afterFade;

    Color col = new Color(1, 1, 1, 1);
    Color buttonCol = new Color(1, 1, 1, 1);

    float clickTime;
    float clickDuration = 0.4f;
    /// <summary>
    /// Animated copy of the pressed button's rectangle, drawn in place of that button while its
    /// click plays.
    /// </summary>
    Rect current = new Rect();

    float lastProgress = 0;

    bool resumeClicked;
    bool wakeUpClicked;
    bool musicOnOffClicked;
    bool soundOnOffClicked;
    bool restartClicked;

    string soundStateTemp = string.Empty;

    /// <summary>
    /// Copies of the saved settings taken on Enter; they drive the button labels and are flipped by
    /// the toggles.
    /// </summary>
    bool sound;
    bool music;

    //------------------------------------------------------------
    private PauseFlowState()
    {

    }


    static PauseFlowState()
    {
        instance = new PauseFlowState();
    }

    public static PauseFlowState Instance
    {
        get
        {
            return instance;
        }
    }

    //------------------------------------------------------------
    public void Enter()
    {
        LineManager.instance.CheckOfTouches();
        LineManager.ActualLine.DestroyCollisionPoint();
        GUIManager.HideHUD();
        LineManager.IsPaused = true;
        // Each null entry in the element list is skipped; Exit walks the same list to unpause.
        List<FreeElement> l = GameManager.GetListElement();
        foreach (FreeElement element in l)
        {
            if (element != null)
            {
                element.isPause = true;
            }
        }
        cantouch = false;

        rect = new Rect();

        // Starting at fade time 0 makes the window fade in from transparent over the next OnGUI
        // calls.
        fadingIn = true;
        fadingOut = false;
        fadeTime = 0;

        sound = PlayerStatInfo.IsSoundOn;
        music = PlayerStatInfo.IsMusicOn; 
    }

    //------------------------------------------------------------
    public void OnGUI(GameManager gManager)
    {
        rect.x = W * WINDOW_X;
        rect.y = H * WINDOW_Y;
        rect.width = W * WINDOW_W;
        rect.height = H * WINDOW_H;

        // The caller's GUI colour is kept and put back at the end, so the fade alpha does not leak
        // into later GUI drawing.
        Color guiColor = GUI.color;

        if (fadingIn)
        {
            fadeTime += Time.deltaTime;
            // Halfway through the fade, at 0.15 of 0.3 seconds, alpha is 0.5; at the full duration
            // the branch pins it to 1 and ends the fade.
            col.a = Mathf.Min(1, fadeTime / fadeDuration);
            if (fadeTime >= fadeDuration)
            {
                col.a = 1;
                fadingIn = false;
            }
            GUI.color = col;
        }
        else if (fadingOut)
        {
            fadeTime += Time.deltaTime;
            col.a = Mathf.Max(0, 1 - fadeTime / fadeDuration);
            if (fadeTime >= fadeDuration)
            {
                col.a = 0;
                fadingOut = false;
                // AfterFade runs once, in the frame the fade-out reaches its full duration, after
                // fadingOut is cleared.
                AfterFade();
            }
            GUI.color = col;
        }

        // While any click flag is set, the pressed button's alpha falls from 1 to 0 over the first
        // half of clickDuration and rises back over the second. With 0.4 s, alpha is 0.5 at 0.1 s,
        // 0 at 0.2 s and 0.5 again at 0.3 s.
        if (resumeClicked || wakeUpClicked || musicOnOffClicked || restartClicked || soundOnOffClicked)
        {
            clickTime += Time.deltaTime;
            float progress = clickTime / clickDuration;
            if (progress > 0.5f)
            {
                buttonCol.a = progress * 2 - 1;
            }
            else
            {
                buttonCol.a = 1 - progress * 2;
            }
            if (clickTime > clickDuration)
            {
                // ClickCallback reads the flags, so it must run before they are cleared; all five
                // are cleared together afterwards.
                ClickCallback();
                cantouch = true;
                resumeClicked = false;
                wakeUpClicked = false;
                musicOnOffClicked = false;
                restartClicked = false;
                soundOnOffClicked = false;
            }
            lastProgress = progress;
        }

        GUI.color = col;
        GUI.Window(0, rect, DoWindow, string.Empty);

        GUI.color = guiColor;
    }

    //------------------------------------------------------------
    void DoWindow(int windowId)
    {
        switch (windowId)
        {
            case 0:
                rect.x = W * RESUME_X;
                rect.y = H * RESUME_Y;
                rect.width = W * RESUME_W;
                rect.height = H * RESUME_H;
                Color colorForSave;
                if (resumeClicked)
                {
                    colorForSave = GUI.color;
                    GUI.color = buttonCol;
                    UpdateRect(rect);
                    // While its click plays, the button is drawn at the animated rectangle and its
                    // return value is ignored, so further taps on it do nothing until the
                    // animation ends.
                    GUI.Button(current, "Resume");
                    GUI.color = colorForSave;
                }
                else if (GUI.Button(rect, "Resume"))
                {
                    AudioManager.Instance.PlaySound(AudioManager.SOUND_PLAY.RESUME, false);
                    Click(rect);
                    resumeClicked = true;
                }

                rect.x = W * MUSIC_X;
                rect.y = H * MUSIC_Y;
                rect.width = W * MUSIC_W;
                rect.height = H * MUSIC_H;
                soundStateTemp = music ? "Music On" : "Music Off";
                if (musicOnOffClicked)
                {
                    colorForSave = GUI.color;
                    GUI.color = buttonCol;
                    UpdateRect(rect);
                    GUI.Button(current, soundStateTemp);
                    GUI.color = colorForSave;
                }
                else if (GUI.Button(rect, soundStateTemp))
                {
                    AudioManager.Instance.PlaySound(AudioManager.SOUND_PLAY.MENU_TAP, false);
                    Click(rect);
                    musicOnOffClicked = true;
                }

                rect.x = W * SOUND_X;
                rect.y = H * SOUND_Y;
                rect.width = W * SOUND_W;
                rect.height = H * SOUND_H;
                soundStateTemp = sound ? "Sound On" : "Sound Off";
                if (soundOnOffClicked)
                {
                    colorForSave = GUI.color;
                    GUI.color = buttonCol;
                    UpdateRect(rect);
                    GUI.Button(current, soundStateTemp);
                    GUI.color = colorForSave;
                }                
                else if (GUI.Button(rect, soundStateTemp))
                {
                    // The sound setting flips at the moment of the tap. ClickCallback has no sound
                    // branch, so soundOnOffClicked only drives the blink.
                    SoundOnOff();

                    AudioManager.Instance.PlaySound(AudioManager.SOUND_PLAY.MENU_TAP, false);
                    Click(rect);
                    soundOnOffClicked = true;
                }

                rect.x = W * RESTART_X;
                rect.y = H * RESTART_Y;
                rect.width = W * RESTART_W;
                rect.height = H * RESTART_H;
                if (restartClicked)
                {
                    colorForSave = GUI.color;
                    GUI.color = buttonCol;
                    UpdateRect(rect);
                    GUI.Button(current, "Restart");
                    GUI.color = colorForSave;
                }                
                else if (GUI.Button(rect, "Restart"))
                {
                    AudioManager.Instance.PlaySound(AudioManager.SOUND_PLAY.MENU_TAP, false);
                    Click(rect);
                    restartClicked = true;
                }

                rect.x = W * WAKEUP_X;
                rect.y = H * WAKEUP_Y;
                rect.width = W * WAKEUP_W;
                rect.height = H * WAKEUP_H;
                if (wakeUpClicked)
                {
                    colorForSave = GUI.color;
                    GUI.color = buttonCol;
                    UpdateRect(rect);
                    GUI.Button(current, "Wake up");
                    GUI.color = colorForSave;
                }
                else if (GUI.Button(rect, "Wake up"))
                {
                    AudioManager.Instance.PlaySound(AudioManager.SOUND_PLAY.MENU_TAP, false);
                    Click(rect);
                    wakeUpClicked = true;
                }
                break;
        }
    }

    //------------------------------------------------------------
    void UpdateRect(Rect r)
    {
        current.Set(r.x, r.y, r.width, r.height);

        float progress = clickTime / clickDuration;
        if (progress <= 0.5f) 
        {
            // Subtracting a negative offset moves the button down by 0.01*H*progress, so at the
            // midpoint it sits 4.8 pixels lower on the 960 reference height, then returns as
            // progress nears 1.
            current.y -= -0.01f * H * progress;
        }
        else
        {
            current.y -= -0.01f * H * (1 - progress);
        }
    }

    //------------------------------------------------------------
    void Click(Rect r)
    {
        cantouch = false;
        clickTime = 0;
        current.Set(r.x, r.y, r.width, r.height);
    }

    //------------------------------------------------------------
    void ClickCallback()
    {
        // Checked in the order resume, wake-up, music, restart; only the first set flag acts,
        // since the caller clears every flag afterwards.
        if (resumeClicked) 
        { 
            ResumeGame(); 
        }
        else if (wakeUpClicked) 
        {
            ExitToMenu();
        }
        else if (musicOnOffClicked)
        {
            MusicOnOff();
        }
        else if (restartClicked)
        {
            Restart();
        }
    }

    //------------------------------------------------------------
    public void Execute()
    {
        if (!Input.GetMouseButton(0))
        {
            cantouch = true;
        }
    }

    //------------------------------------------------------------
    public void Exit()
    {  
        // Mirrors Enter: lines resume, the pause button and HUD return, and every non-null listed
        // element is unpaused.
        LineManager.instance.CheckOfTouches();
        LineManager.IsPaused = false;

        MenuManager.PauseButtonActive(true);
        GUIManager.ShowHUD();
        List<FreeElement> l = GameManager.GetListElement();
        foreach (FreeElement element in l)
        {
            if (element != null)
            {
                element.isPause = false;
            }
        }

    }

    //------------------------------------------------------------
    public void ResumeGame()
    {
        // Resume and exit do not act at once; each starts a 0.3-second fade-out and leaves the
        // action to AfterFade.
        fadingOut = true;
        fadeTime = 0;
        afterFade = "resume";
    }

    //------------------------------------------------------------
    public void ExitToMenu()
    {
        fadingOut = true;
        fadeTime = 0;
        afterFade = "exit";
    }

    //------------------------------------------------------------
    public void AfterFade()
    {
        // Compares by string. Resume restarts the challenge flow when in a challenge and the
        // gameplay flow otherwise.
        if (afterFade == "resume")
        {
            if(LevelManager.isChallenge)
            {
                FlowChallenge.Instance.Play();
            }
            else
            {
                Flow4Gameplay.Instance.Play();    
            }
        }
        else if (afterFade == "exit")
        {
            // Removes all elements and restores slots only after a minigame or challenge. It then
            // saves stats and resets power-ups before loading MainMenu.
            GameManager.DestroyAllElementsImmediately();
            if (LevelManager.isMiniGame || LevelManager.isChallenge)
            {
                GUIManager.RestoreSlotsAfterMinigame();
            }

            PlayerStatInfo.SaveStatInfo();
            GUIManager.RestartPowerUp();
            GUIManager.HideHUD();
            LoadingManager.LoadScene("MainMenu");
        }
    }

    //------------------------------------------------------------
    public void Restart()
    {
        // Goes to Flow3Target for challenges, minigames and endless mode, and back to the Menu
        // state for regular levels. In every case power-ups, elements and lines are cleared after
        // the state change.
        LineManager.IsDrawn = false;
        GUIManager.RestoreSlotsAfterMinigame();
        if(LevelManager.isChallenge)
        {
            FlowChallenge.Instance.Play();
            GameManager.SChangeState(Flow3Target.Instance);
        }
        else if(LevelManager.isMiniGame || LevelManager.isEndless)
        {
            Flow4Gameplay.Instance.Play();
            GameManager.SChangeState(Flow3Target.Instance);
        }
        else
        {
            Flow4Gameplay.Instance.Play();
            GameManager.SChangeState(Menu.Instance);
        }

        GUIManager.RestartPowerUp();
        GameManager.DestroyAllElementsImmediately();

        LineManager.instance.BlastEmiter.renderer.enabled = false;
        LineManager.DestroyImmediatelyAllLine(false);
    }

    //------------------------------------------------------------
    public void NextLevel()
    {
        if(LevelManager.isChallenge)
        {
            return;
        }
        Flow4Gameplay.Instance.IsPause = false;
        GUIManager.RestartPowerUp();
        GameManager.DestroyAllElementsImmediately();

        LevelManager.NextLevel();
        AudioManager.Instance.SoundOut();

        // After LevelManager.NextLevel, the previous level is the one just finished. If it
        // introduces a new element, the new-element state comes next; otherwise it is marked
        // complete here and play goes to the last scene on END_LEVEL, or to the Menu.
        if(LevelManager.GetLevelInfo(LevelManager.GetPreviousLevel()).isNewElement)
        {
            GameManager.SChangeState(Flow5NewElement.Instance);
        }
        else
        {
            LevelManager.GetLevelInfo(LevelManager.GetPreviousLevel()).isLevelComplete = true;
			if(LevelManager.actualLevel == Utils.LEVEL.END_LEVEL)
			{
                GameManager.SChangeState(FlowLastSceneGameplay.Instance);
			}
			else
			{
                GameManager.SChangeState(Menu.Instance);
			}
        }
    }

    //------------------------------------------------------------
    public void SoundOnOff()
    {
        sound = !sound;

        // Persists the new value at once, then applies it to the audio manager.
        PlayerStatInfo.IsSoundOn = sound;
        PlayerStatInfo.SaveStatInfo();

        AudioManager.Instance.IsSound = sound;
    }
    //------------------------------------------------------------
    public void MusicOnOff()
    {
        music = !music;
		
		PlayerStatInfo.IsMusicOn = music;
        PlayerStatInfo.SaveStatInfo();

		// Unlike SoundOnOff, this reinitialises the audio manager instead of handing it the flag.
		AudioManager.Instance.InicializeMusic();
    }
}
