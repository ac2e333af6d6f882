/*
 * A singleton state of the GameManager state machine that shows the element unlocked by the
 * previously finished level and then leaves it. On level 18 it leaves through a yes/no share
 * dialog instead. Enter finds the scene objects, resets the timers and turns on the blur. Execute
 * runs each frame: it fades the blur out, allows taps only after a delay and a fresh press, and
 * advances the button-press animation. OnGUI draws the dialog only while showDialog is set. A
 * dialog press animates for 0.4 s, then starts a 0.3 s fade whose end calls AfterFade to change
 * state, and Exit marks the level complete and destroys the sprite.
 */
using System;
using UnityEngine;

public sealed class Flow6InfoNewElement : FSMState<GameManager>
{
    /// <summary>
    /// Built once by the static constructor, and the constructor is private, so Instance is the
    /// only object and every field keeps its value between visits to this state.
    /// </summary>
    private static readonly Flow6InfoNewElement instance;
	
	bool cantouch;
	OTSprite newElement;
	TextMesh elementText;
	float imageTime;
    public TextMesh helperText;
    Vector3 origScale;
	float time;
	/// <summary>
	/// False while a press that began before Enter is still held; Execute sets it true on the first
	/// release, so that held press can't dismiss the screen.
	/// </summary>
	bool newClick = true;
    bool showDialog;
	bool isEndBlure;
	public bool badComplete;

	Color textCol  = new Color(200f/255f, 241/255f, 1, 1);
	/// <summary>
	/// Same hue as textCol; its alpha is animated to fade the helper prompt in.
	/// </summary>
	Color textCol2 = new Color(200f/255f, 241/255f, 1, 0);

	string mailUrlAppstore = "mailto:?subject=Another%20Dream&body=I%20recommend%20you%20this%20unusual%20and%20beautiful%20game!%0A%0ACheck%20it%20on%20the%20App%20Store%3A%0Ahttp%3A%2F%2Fitunes.apple.com%2Fus%2Fapp%2Fanother-dream%2Fid579571643%0A%0AFollow%20on%20Facebook%3A%0Ahttp%3A%2F%2Fwww.facebook.com%2Fanotherdreamgame";
	string mailUrlAndroid = "mailto:?subject=Another%20Dream&body=I%20recommend%20you%20this%20unusual%20and%20beautiful%20game!%0A%0ACheck%20it%20on%20Google%20Play%3A%0Ahttp%3A%2F%2Fplay.google.com%2Fstore%2Fapps%2Fdetails%3Fid%3Dcom.valbevo.anotherdream%0Aor%20iOS%20AppStore%3A%0Ahttps%3A%2F%2Fitunes.apple.com%2Fapp%2Fanother-dream%2Fid579571643%0A%0AFollow%20on%20Facebook%3A%0Ahttp%3A%2F%2Fwww.facebook.com%2Fanotherdreamgame";


	//NEW DIALOG
	
	public float W = 640f;
	public float H = 960f;

    /// <summary>
    /// The dialog is laid out in a W x H virtual space, and each *_X, *_Y, *_W and *_H field is a
    /// fraction of it. For example, the No button sits at x = 640*0.085 = 54.4 and y = 960*0.88 =
    /// 844.8, and is 243.2 by 115.2 in size.
    /// </summary>
    public float BACK_X = 0.085f;
	
	public float TITLE_X = 0.19f;
	public float TITLE_Y = 0.37f;
	public float TITLE_W = 0.75f;
	public float TITLE_H = 0.08f;
	
	public float TEXT_X = 0.25f;
	public float TEXT_Y = 0.378f;
	public float TEXT_W = 0.6f;
	public float TEXT_H = 0.3f;
	
	public float BACK_Y = 0.88f;
	public float BACK_W = 0.38f;
	public float BACK_H = 0.12f;
	
	public float RL_X = 0.62f;
	public float RL_Y = 0.88f;
	public float RL_W = 0.38f;
	public float RL_H = 0.12f;
	
	Rect rect = new Rect();
	Rect current = new Rect();

	Color color = new Color(1f, 1f, 1f, 1f);
	Color buttonColor = new Color(1f, 1f, 1f, 1.0f);
	Color recordColor = new Color(1f, 0.8f, 0.7f, 1f);
	
	bool _isTouched = false;
	bool _firstClicked = false;
	bool _unlockedLevel = false;
	bool requested = false;
	float clickTime = 0f;
	float lastProgress = 0f;
	float recordTime = 0f;
	/// <summary>
	/// A button press animates for clickDuration seconds while allowTouch is false, so no second
	/// button can be pressed until it ends.
	/// </summary>
	float clickDuration = 0.4f;
	float recordDuration = 0.8f;
	bool allowTouch = true;
	bool playClicked = false;
	bool backClicked = false;

	bool fadingIn = false;
	bool fadingOut = false;
	float fadeTime = 0f;
	float fadeDuration = 0.3f;
	/// <summary>
	/// Set to "exit" by Close or "restart" by Play, and read by AfterFade once the fade-out
	/// finishes.
	/// </summary>
	string afterFade;
	
	bool newRecord = false;
	
	Flow6InfoNewElement ()
	{
	}

	static Flow6InfoNewElement()
	{
		instance = new Flow6InfoNewElement();
	}

	public static Flow6InfoNewElement Instance
	{
		get { return instance;}
	}

	public override void Enter(GameManager gManager)
	{	
		time = 0;
		isEndBlure = false;	
		// The blur turned on here is thinned each frame by Execute and switched off after 1 s.
		if(gManager.mblure != null) 
		gManager.mblure.enabled = true;
        
		showDialog = false;

		cantouch = false;
		newElement = GameObject.Find("NewUnlockElement").GetComponent<OTSprite>();
		elementText = GameObject.Find("elementText").GetComponent<TextMesh>();
		if(elementText != null)
		{
			// The text comes from the info of the previous level and is wrapped by Func.BreakText
			// before it is shown.
			elementText.text = LevelManager.GetLevelInfo(LevelManager.GetPreviousLevel()).elementText;
			elementText.text = Func.BreakText(elementText.text, 13);
			elementText.renderer.material.color = textCol;
			elementText.renderer.enabled = true;
		}
		
		OTObject bg = GameManager.GetBackground();
        helperText = GameObject.Find("helperText").GetComponent<TextMesh>();
        helperText.renderer.enabled = false;
        // Places the prompt below the background centre by size.y/2.2; a background 960 tall puts
        // it about 436 units down. The scale is halved, and origScale is kept so Exit can restore
        // it.
        helperText.transform.position = new Vector3( bg.position.x, bg.position.y - bg.size.y/2.2f, helperText.transform.position.z);
        origScale = helperText.transform.localScale;
        helperText.transform.localScale = new Vector3(origScale.x/2f, origScale.y/2f, origScale.z/2f);
		
		cantouch = false;
		imageTime = 0;
		
		if(Input.GetMouseButton(0)) newClick = false;

		GUI.color = new Color(1f, 1f, 1f, 1f);

		fadingIn = true;
	}
	
	public override void Execute(GameManager gManager)
	{
		// The blur shrinks by one unit per second and is disabled after 1 s whatever amount is
		// left.
		if(!isEndBlure && gManager.mblure != null && gManager.mblure.blurAmount > 0) gManager.mblure.blurAmount -= Time.deltaTime;
		time += Time.deltaTime;
		if(time > 1 && !isEndBlure)
		{
			if(gManager.mblure != null) 
				gManager.mblure.enabled = false;
			isEndBlure = true;
		}
		
		if(!newClick) 					
		if(Input.GetMouseButtonUp(0))
		{
			newClick = true;	
		}
		
		// imageTime drives the tap timeline. Taps are blocked up to 0.5 s. At 1.5 s imageTime
		// becomes -1, which shows the prompt and switches to the else branch. That branch fades
		// the prompt in at 2 alpha per second, fully visible 0.5 s later.
		if(imageTime >= 0)
		{
			imageTime += Time.deltaTime;
			if(imageTime > 0.5f) cantouch = true;
			else cantouch = false;
			
		    if(imageTime > 1.5f) {
				imageTime = -1;
				
				textCol2.a = 0;
				helperText.renderer.material.color = textCol2;
			    helperText.renderer.enabled = true;
			    helperText.text = "Tap to continue";
			}
		}
		else
		{
			textCol2.a = Mathf.Min(1f, textCol2.a + Time.deltaTime*2);
			helperText.renderer.material.color = textCol2;
			cantouch = true;
		}
		
		// Checks the held button rather than a new press, so newClick is what stops a press
		// carried over from the previous state.
		if(Input.GetMouseButton(0) && cantouch && newClick)
		{
			if(elementText != null)
			{
				elementText.renderer.enabled = false;
			}
            
            if (LevelManager.actualLevel == Utils.LEVEL.LEVEL_18)
            {
            	// The level-18 path stays in this state: imageTime -1 keeps taps allowed, and
            	// OnGUI starts drawing the dialog.
            	imageTime = -1;
                showDialog = true;
                helperText.renderer.enabled = false;
            }
            else if(LevelManager.actualLevel == Utils.LEVEL.END_LEVEL)
			{
				GameManager.SChangeState(FlowLastSceneGameplay.Instance);
			}
            else
			{
				GameManager.SChangeState(Menu.Instance);
			}
		}

		// Progress runs 0 to 1 over 0.4 s, and alpha is |2p-1|, so the pressed button fades out
		// and back. At p = 0.25 alpha is 0.5, at p = 0.5 it is 0, and at p = 1 it is 1. After that
		// the callback starts the fade-out.
		if(playClicked || backClicked)
		{
			clickTime += Time.deltaTime;
			float progress = Mathf.Min(clickTime / clickDuration, 1);
			buttonColor.a = progress > 0.5f ? progress * 2f - 1f : 1f - progress * 2f;
			if(clickTime > clickDuration)
			{
				ClickCallback();
				allowTouch = true;
				playClicked = false;
				backClicked = false;
			}			
			lastProgress = progress;
		}
	}

	public override void Exit(GameManager gManager)
	{
        showDialog = false;
        helperText.transform.localScale = origScale;
	    helperText.renderer.enabled = false;
		// Marks the previous level complete if it isn't already, so leaving by any path records
		// the unlock.
		LevelInfo levelInfo = LevelManager.GetLevelInfo(LevelManager.GetPreviousLevel());
		if(!levelInfo.isLevelComplete)
		{
		   LevelManager.SetLevelCompleteInfo(LevelManager.GetPreviousLevel(), true);
		}
		
		// The texture is released, the sprite is removed from OT, and then its GameObject is
		// destroyed.
		Resources.UnloadAsset(newElement.image);
		OT.RemoveObject(newElement);
		GameObject.Destroy(newElement.gameObject);
	}

	//NEW DIALOG

	void UpdateRect(Rect r)
	{
		// current is shared by both buttons; allowTouch keeps only one press animating at a time.
		current.Set(r.x, r.y, r.width, r.height);
		float p = clickTime/clickDuration;
		// Button dips and returns: 0.005*H = 4.8 units down at p = 0.5, back to 0 at p = 1.
		current.y -= (p <= 0.5f) ? (-0.01f*H)*p : (-0.01f*H)*(1f - p);
	}

	void Click(Rect r)
	{
		//---------- SOUND ----------------------------
		AudioManager.Instance.PlaySound(AudioManager.SOUND_PLAY.MENU_TAP ,  false); 
		// Blocks further presses until Execute finishes the animation; the 0 restarts the
		// animation timer.
		allowTouch = false;
		clickTime = 0f;
		current.Set(r.x, r.y, r.width, r.height);
	}

	void ClickCallback()
	{
		// At most one flag is set, because Click is refused while allowTouch is false.
		if(playClicked) Play();
		else if(backClicked) Close();
	}

	#region Callbacks
	public void Close()
	{
		// Only starts the fade; the state changes later, in AfterFade, after fadeDuration.
		fadingOut = true;
		fadeTime = 0f;
		afterFade = "exit"; 
	}
	
	public void Play()
	{
		fadingOut = true;
		fadeTime = 0f;
		afterFade = "restart";
	}


	public void AfterFade()
	{
		if(afterFade == "restart") 
		{
			// "restart" opens the second mail link and then returns to the menu; "exit" only
			// returns to the menu.
			Application.OpenURL( mailUrlAndroid );
			GameManager.SChangeState(Menu.Instance);
		}
		else if(afterFade == "exit")
		{
			GameManager.SChangeState(Menu.Instance);
		}
	}
	#endregion
	
	public override void OnGUI(GameManager game)
	{
        if (showDialog)
        {
            // The shared GUI matrix and skin scale the 640x960 virtual layout to the screen.
            GUI.matrix = MainMenuManager.GUIMatrix;
            GUI.skin = MainMenuManager.Skin;

            rect.x = W * 0f;
            rect.y = H * 0f;
            rect.width = W * 1f;
            rect.height = H * 1f;
            Color prevColor = GUI.color;
            // Alpha is fadeTime/0.3 while fading in; 0.15 s in, it is 0.5. Finishing the fade-in
            // re-enables touch, and finishing the fade-out calls AfterFade.
            if (fadingIn)
            {
                fadeTime += Time.deltaTime;
                color.a = Mathf.Min(1f, fadeTime / fadeDuration);
                if (fadeTime >= fadeDuration)
                {
                    color.a = 1f;
                    fadingIn = false;
                    allowTouch = true;
                }
                GUI.color = color;
            }
            else if (fadingOut)
            {
                fadeTime += Time.deltaTime;
                color.a = Mathf.Max(0, 1f - (fadeTime / fadeDuration));
                if (fadeTime >= fadeDuration)
                {
                    color.a = 0f;
                    fadingOut = false;
                    AfterFade();
                }
                GUI.color = color;
            }
            // Applied even when no fade runs, so the dialog keeps the last alpha reached.
            GUI.color = color;
            GUI.Window(0, rect, DoWindow, string.Empty);
            GUI.color = prevColor;
        }
	}

	private void DoWindow(int windowId)
	{
		rect.x = W * TEXT_X;
		rect.y = H * TEXT_Y;
		rect.width = W * TEXT_W;
		rect.height = H * TEXT_H;

        // The question is not shown in challenge mode.
        if (!LevelManager.isChallenge) {
		    GUI.Label(rect, "Do you want to share your dreams with your friends?");
        }
		
		rect.x = W * BACK_X;
		rect.y = H * BACK_Y;
		rect.width = W * BACK_W;
		rect.height = H * BACK_H;

		if(backClicked)
		{
			Color prevColor = GUI.color;
			GUI.color = buttonColor;
			UpdateRect(rect);
			GUI.Button(current, "No", MainMenuManager.Options.lbBtnStyle);
			GUI.color = prevColor;
		}
		else
		{
			// Escape also counts as No while it is held down. During the press, an offset copy is
			// drawn whose clicks are ignored.
			if(GUI.Button(rect, "No", MainMenuManager.Options.lbBtnStyle) || Input.GetKey(KeyCode.Escape))
			{
				if(allowTouch) 
				{
					Click(rect);
					backClicked = true;
				}
			}
		}

        // The Yes button appears outside challenge mode, or whenever badComplete has been set from
        // outside this class.
        if (!LevelManager.isChallenge || badComplete)
        {
            rect.x = W * RL_X;
            rect.y = H * RL_Y;
            rect.width = W * RL_W;
            rect.height = H * RL_H;

            if (playClicked)
            {
                Color prevColor = GUI.color;
                GUI.color = buttonColor;
                UpdateRect(rect);
                GUI.Button(current, "Yes", MainMenuManager.Options.rbBtnStyle);
                GUI.color = prevColor;
            }
            else if (GUI.Button(rect, "Yes", MainMenuManager.Options.rbBtnStyle))
            {
                if (allowTouch)
                {
                    Click(rect);
                    playClicked = true;
                }
            }
        }
	}
}
