/*
 * Plays the intro of a level as a state of the GameManager state machine. Enter loads the level's
 * music and background, unlocks and saves that level's image, clears drawn lines and hides the
 * HUD. Execute then fades a motion blur out over the first second while a timer holds back input.
 * About 1.5 seconds after entry a "Tap to continue" prompt fades in, and a press once touch is
 * allowed moves the machine to Flow2TextOld. The one shared instance keeps its fields between
 * visits, so Enter resets the timers and flags each time, and Exit puts back the helper text scale
 * that Enter halved.
 */
using UnityEngine;

public sealed class Flow1BackgroundEnter : FSMState<GameManager> {		
    /// <summary>
    /// One shared instance serves every visit; its fields carry over between visits and are reset
    /// in Enter.
    /// </summary>
    private static readonly Flow1BackgroundEnter instance = new Flow1BackgroundEnter();
	/// <summary>
	/// Helper text colour starting at alpha 0; Execute raises only the alpha to fade the prompt in.
	/// </summary>
	Color textCol = new Color(200.0f/255.0f, 241.0f/255.0f, 1, 0);

    private bool cantouch;
    private TextMesh helperText;
    private float imageTime;
    private Vector3 origScale;
    private float time;
    private bool isEndBlure = false;

    private Flow1BackgroundEnter() {}	
	
	static Flow1BackgroundEnter() {}

	public static Flow1BackgroundEnter Instance {
		get { return instance; }
	}
	
	public override void Enter(GameManager gManager){
        time = 0;
        isEndBlure = false;
        if (gManager.mblure != null)
        {
            gManager.mblure.enabled = true;
        }

        // END_LEVEL wraps to LEVEL_1 before any level data is read, so the music, background and
        // image below come from the first level.
        if (LevelManager.actualLevel == Utils.LEVEL.END_LEVEL)
            LevelManager.actualLevel = Utils.LEVEL.LEVEL_1;
        // The old clip is unloaded before the new one is loaded from Resources under Sound/ plus
        // the level's music name.
        Resources.UnloadAsset(AudioManager.Instance.backgroundSource.clip);
        string musicName = "Sound/" + LevelManager.GetLevelInfo(LevelManager.actualLevel).musicName;
        AudioManager.Instance.backgroundSource.clip = Resources.Load(musicName, typeof(AudioClip)) as AudioClip;
        AudioManager.Instance.SoundIn();

		LineManager.DestroyImmediatelyAllLine(true);
		
		MenuManager.HideHUD();
        MenuManager.ManaText.text = PlayerStatInfo.Mana.ToString();
        GUIManager.ChangeGUIDownDrawtext("Dreams");
		MenuManager.PauseButtonActive(false);
		GUIManager.HideHUD();

        string nextBG = LevelManager.GetLevelInfo(LevelManager.actualLevel).levelBackground1;
        // A background name of __RANDOM__ picks a random background; any other name is loaded from
        // under Background/Levels/.
        if (nextBG == "__RANDOM__")
        {
            GameManager.SetRandomBackground();
        }
        else
        {
            GameManager.SetBackground("Background/Levels/" + nextBG);
        }

        UnlockImage();
		
		imageTime = 0;
		cantouch = false;
		
		// helperText is looked up by name on every entry; Execute and Exit both use it, so Enter
		// must run first.
		helperText = GameObject.Find("helperText").GetComponent<TextMesh>();
        helperText.renderer.enabled = false;

        OTObject bground = GameManager.GetBackground();
        
        // Places the prompt below the background centre by 1/2.5 of its height; for a background
        // 10 units tall that is 4 units down. Its scale is halved here and restored in Exit.
        helperText.transform.position = new Vector3(bground.position.x, bground.position.y-(bground.size.y/2.5f), helperText.transform.position.z);
        origScale = helperText.transform.localScale;
        helperText.transform.localScale = new Vector3(origScale.x / 2, origScale.y / 2, origScale.z / 2);
	}

    /// <summary>
    /// Maps the current level to an image index from 0 to 21; levels with no case, such as
    /// LEVEL_15, LEVEL_18 and LEVEL_23, unlock nothing, but stats are saved either way.
    /// </summary>
    void UnlockImage()
    {
        switch (LevelManager.actualLevel)
        {
            case Utils.LEVEL.LEVEL_1:
                PlayerStatInfo.UnlockImage(0);
                break;
            case Utils.LEVEL.LEVEL_2:
                PlayerStatInfo.UnlockImage(1);
                break;
            case Utils.LEVEL.LEVEL_3:
                PlayerStatInfo.UnlockImage(2);
                break;
            case Utils.LEVEL.LEVEL_4:
                PlayerStatInfo.UnlockImage(3);
                break;
            case Utils.LEVEL.LEVEL_5:
                PlayerStatInfo.UnlockImage(4);
                break;
            case Utils.LEVEL.LEVEL_6:
                PlayerStatInfo.UnlockImage(5);
                break;
            case Utils.LEVEL.LEVEL_7:
                PlayerStatInfo.UnlockImage(6);
                break;
            case Utils.LEVEL.LEVEL_8:
                PlayerStatInfo.UnlockImage(7);
                break;
            case Utils.LEVEL.LEVEL_9:
                PlayerStatInfo.UnlockImage(8);
                break;
            case Utils.LEVEL.LEVEL_10:
                PlayerStatInfo.UnlockImage(9);
                break;
            case Utils.LEVEL.LEVEL_11:
                PlayerStatInfo.UnlockImage(10);
                break;
            case Utils.LEVEL.LEVEL_12:
                PlayerStatInfo.UnlockImage(11);
                break;
            case Utils.LEVEL.LEVEL_13:
                PlayerStatInfo.UnlockImage(12);
                break;
            case Utils.LEVEL.LEVEL_14:
                PlayerStatInfo.UnlockImage(13);
                break;
            case Utils.LEVEL.LEVEL_16:
                PlayerStatInfo.UnlockImage(14);
                break;
            case Utils.LEVEL.LEVEL_17:
                PlayerStatInfo.UnlockImage(15);
                break;
            case Utils.LEVEL.LEVEL_19:
                PlayerStatInfo.UnlockImage(16);
                break;
            case Utils.LEVEL.LEVEL_20:
                PlayerStatInfo.UnlockImage(17);
                break;
            case Utils.LEVEL.LEVEL_21:
                PlayerStatInfo.UnlockImage(18);
                break;
            case Utils.LEVEL.LEVEL_22:
                PlayerStatInfo.UnlockImage(19);
                break;
            case Utils.LEVEL.LEVEL_24:
                PlayerStatInfo.UnlockImage(20);
                break;
            case Utils.LEVEL.LEVEL_25:
                PlayerStatInfo.UnlockImage(21);
                break;
        }
        PlayerStatInfo.SaveStatInfo();
    }

	public override void Execute(GameManager gManager){

        // Blur amount drops by one per second of frame time until it reaches zero or the blur is
        // switched off.
        if (!isEndBlure && gManager.mblure != null && gManager.mblure.blurAmount > 0)
        {
            gManager.mblure.blurAmount -= Time.deltaTime;
        }


        time += Time.deltaTime;
        // After one second the blur component is disabled whatever amount is left, and isEndBlure
        // stops any further blur changes.
        if (time > 1 && !isEndBlure)
        {
            if (gManager.mblure != null)
            {
                gManager.mblure.enabled = false;
            }
            isEndBlure = true;
        }



        // A release allows touch, but while imageTime counts up the next block overrides this, so
        // no tap is taken in the first 0.5 seconds.
        if (!Input.GetMouseButton(0)) cantouch = true;
		    
		if (imageTime >= 0){
			imageTime += Time.deltaTime;
			cantouch = imageTime > 0.5f;
			// At 1.5 seconds imageTime goes to -1, which switches to the fade branch; the prompt
			// is shown starting fully transparent.
			if (imageTime > 1.5f){
				imageTime = -1;
				textCol.a = 0f;
				helperText.renderer.material.color = textCol;
				helperText.renderer.enabled = true;
				helperText.text = "Tap to continue";
			}
		} else {
			// Alpha rises by 2 per second, reaching full in 0.5 seconds, and touch stays allowed,
			// so a press still held at this point also counts.
			textCol.a = Mathf.Min (1f, textCol.a + Time.deltaTime * 2f);
			helperText.renderer.material.color = textCol;
			cantouch = true;
		}

		// Any frame with the button down and touch allowed plays the tap sound and changes state
		// to Flow2TextOld.
		if (Input.GetMouseButton(0) && cantouch){
            AudioManager.Instance.PlaySound(AudioManager.SOUND_PLAY.MENU_TAP, false);
			gManager.ChangeState(Flow2TextOld.Instance);
		}
	}
	
	public override void Exit(GameManager gManager){
		helperText.transform.localScale = origScale;
		
	}
}
