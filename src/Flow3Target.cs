/*
 * Shows the level goal before play as a state of the GameManager state machine. Enter sizes and
 * wraps the goal text by game mode, picks random music for challenge, endless and mini-game modes,
 * and lays a full-screen conditions sprite. It also names the level for story levels and sets up
 * the fading "Tap to continue" prompt. A tap once allowed hides the goal, blocks drawing and moves
 * to FlowChallenge or Flow4Gameplay. Exit restores the scales Enter changed, removes the
 * conditions sprite and, for levels from MINIGAME_1 on, clears the score.
 */
using UnityEngine;


public sealed class Flow3Target : FSMState<GameManager> {
	private static readonly Flow3Target instance = new Flow3Target();
	Color textCol = new Color(200.0f/255.0f, 241.0f/255.0f, 1, 0);
	Color baseTextCol = new Color(200.0f/255.0f, 241.0f/255.0f, 1, 1);

    private bool cantouch;
    private OTFilledSprite layerCondition;
    private OTFilledSprite layerGoal;
    public TextMesh goalText, helperText, levelName;
    private float imageTime;
    private Vector3 origScale, goalScale;
    private Vector3 maxScale = new Vector3(17f, 11, 1);
	private Flow3Target() {}	
	static Flow3Target() {}

	public static Flow3Target Instance {
		get { return instance; }
	}

	public override void Enter(GameManager gManager){
        MenuManager.PauseButtonActive(false);


        goalText = GameObject.Find("goalText").GetComponent<TextMesh>();
        if (goalText != null)
        {
            goalScale = goalText.transform.localScale;
            string fullText = LevelManager.GetLevelInfo(LevelManager.actualLevel).goalText;

            // Characters per line depend on the mode: 11 for challenge, 12 for endless, 10 for
            // mini-game and 7 otherwise; challenge is checked first if several flags are set.
            if (LevelManager.isChallenge)
            {
                SetText(goalText, fullText, maxScale, 11);
            }
            else if (LevelManager.isEndless)
            {
                SetText(goalText, fullText, maxScale, 12);
            }
            else if (LevelManager.isMiniGame)
            {
                SetText(goalText, fullText, maxScale, 10);
            }
            else
            {
                SetText(goalText, fullText, maxScale, 7);
            }

            if (LevelManager.isChallenge || LevelManager.isMiniGame || LevelManager.isEndless)
            {
                string musicName = string.Empty;
                // Float Random.Range includes its maximum, so the cast gives 1, 2, 3 or, rarely,
                // 4; the >= 3 test sends 4 to the third track as well.
                int rand = (int)Random.Range(1, 4f);
                if (rand == 1)
                {
                    musicName = "Sound/mp3_1";
                }
                if (rand == 2)
                {
                    musicName = "Sound/mp3_2";
                }
                if (rand >= 3)
                {
                    musicName = "Sound/mp3_3";
                }
                AudioManager.Instance.backgroundSource.clip = Resources.Load(musicName, typeof(AudioClip)) as AudioClip;
                AudioManager.Instance.SoundIn();
            }

            goalText.renderer.enabled = true;
			goalText.renderer.material.color = baseTextCol;
        }

        cantouch = false;

        // The sprite is created only when the field is null and is then reused; its texture is
        // swapped on each entry after the previous one is unloaded.
        if (layerCondition == null){
            layerCondition = OT.CreateObject(OTObjectType.FilledSprite).GetComponent<OTFilledSprite>();
            layerCondition.depth = 995;
            layerCondition.scrollSpeed = new Vector2(0f, 0f);
        }

		Resources.UnloadAsset(layerCondition.image);
        layerCondition.image = AssetsManager.GetTexture("HUD/LevelConditions");
        layerCondition.materialReference = "Stage1";
        // Sprite and fill size match the screen in pixels.
        layerCondition.size = new Vector2(Screen.width, Screen.height);
        layerCondition.fillSize = new Vector2(Screen.width, Screen.height);
		
		OTObject bground = GameManager.GetBackground();
		
		helperText = GameObject.Find("helperText").GetComponent<TextMesh>();
        helperText.renderer.enabled = false;
        helperText.transform.position = new Vector3(bground.position.x, bground.position.y - (bground.size.y / 2.2f), helperText.transform.position.z);
		origScale = helperText.transform.localScale;
        helperText.transform.localScale = new Vector3(origScale.x / 2, origScale.y / 2, origScale.z / 2);

		imageTime = 0f;

		GUIManager.HideHUD();

        levelName = GameObject.Find("LevelName").GetComponent<TextMesh>();
        if (!LevelManager.isMiniGame && !LevelManager.isEndless && !LevelManager.isChallenge)
        {        
            // Story levels show Fantasy and the level's enum value plus one, so a value of 4 shows
            // Fantasy 5.
            levelName.text = "Fantasy " + ((int)LevelManager.actualLevel + 1).ToString();
            levelName.gameObject.renderer.enabled = true;
            levelName.gameObject.renderer.material.color = baseTextCol;
        }
	}
	
	public override void Execute(GameManager gManager){
        if (!Input.GetMouseButton(0)) cantouch = true;

        if (imageTime >= 0)
        {
            imageTime += Time.deltaTime;
            if (!Input.GetMouseButton(0)) cantouch = imageTime > 0.5f;
            if (imageTime > 1.5f)
            {
                imageTime = -1;
                textCol.a = 0f;
                helperText.renderer.material.color = textCol;
                helperText.renderer.enabled = true;
                helperText.text = "Tap to continue";
            }
        }
        else
        {
            textCol.a = Mathf.Min(1f, textCol.a + Time.deltaTime * 2f);
			if(helperText != null){
            	helperText.renderer.material.color = textCol;
			}
            if (!Input.GetMouseButton(0)) cantouch = true;
        }

		if (Input.GetMouseButton(0) && cantouch){
            if (goalText != null)
            {
                goalText.renderer.enabled = false;
            }
			// Both branches disable drawing first; challenge levels go to FlowChallenge and all
			// others to Flow4Gameplay.
			if(LevelManager.isChallenge){
				StateGPManager.SetCanDrawn(false);
				gManager.ChangeState(FlowChallenge.Instance);
			}
			else{
				StateGPManager.SetCanDrawn(false);
            	gManager.ChangeState(Flow4Gameplay.Instance);
			}

            AudioManager.Instance.PlaySound(AudioManager.SOUND_PLAY.MENU_TAP, false);
		}
		
	}
	
	/// <summary>
	/// Exit expects Enter to have found helperText, levelName and goalText; levelName is hidden
	/// here even in modes where Enter never showed it.
	/// </summary>
	public override void Exit(GameManager gManager){
		helperText.transform.localScale = origScale;
		levelName.gameObject.renderer.enabled = false;
        OT.DestroyObject(layerCondition);
        if (layerGoal != null)
        {
            OT.DestroyObject(layerGoal);
        }
        goalText.transform.localScale = goalScale;

        // Compares by enum order, so every level value from MINIGAME_1 onward resets the score and
        // the ManaPointTxt display to 0.
        if (LevelManager.actualLevel >= Utils.LEVEL.MINIGAME_1)
        {
            PlayerStatInfo.Score = 0;
            GameObject.Find("ManaPointTxt").GetComponent<TextMesh>().text = "0";
        }
	}

    public static void SetText(TextMesh mesh, string text, Vector3 maxScale, int charsPerLine)
    {
        // Line count is the text length divided by charsPerLine, rounded up. The x scale falls by
        // 1.25 per line from 18.25, and y is 2 less, so 30 characters at 7 per line give 5 lines
        // and a scale of 12 by 10. Only the z of the mesh's own scale is kept; all of maxScale's
        // values are replaced.
        int lines = Mathf.CeilToInt((float)text.Length / charsPerLine);
        Vector3 newScale = new Vector3(maxScale.x, maxScale.y, maxScale.z);
        newScale.x = -1.25f * lines + 18.25f;
        newScale.y = newScale.x - 2f;
        newScale.z = mesh.transform.localScale.z;
        mesh.transform.localScale = newScale;

        mesh.text = Func.BreakText(text, charsPerLine);
    }
}
