/*
 * A sprite that runs its own state machine from Update. START sets the first texture and places
 * the prompt. SCREEN1 waits for a tap and swaps to the second texture, and SCREEN2 waits for
 * another tap. Each screen blocks taps for 0.5 s and fades a prompt in after 1.5 s. SHOW_DIALOG
 * sets requested so OnGUI draws a yes/no dialog, then parks the machine in NONE. A dialog press
 * animates for 0.4 s, then ClickCallback starts the Play or Close coroutine. Both coroutines end
 * in EXIT, where Exit resets the fields and deactivates the object, ready to run again from START.
 */
using UnityEngine;
using System.Collections;

public class FlowBuyFullVersion : OTSprite
{
	public enum FULL_VERSION_STATE 
	{	
		NONE,
		LOCK_INPUT,
		SCREEN1,
		SCREEN2,
		START,
		SHOW_DIALOG,
		EXIT
	}
	
	public Texture fvscreen1;
	public Texture fvscreen2;
	
	FULL_VERSION_STATE state = FULL_VERSION_STATE.START;
	
	bool cantouch = false;
	float imageTime = 0;
	Vector3 origScale;
    public TextMesh helperText;

    Color textCol  = new Color(200f/255f, 241/255f, 1f, 1f);

	string url = "http://itunes.apple.com/us/app/another-dream/id579571643";

	string wheelText = "Don't you think this game is worth a few coins?";

	//NEW DIALOG
	
	float W = 640f;
	float H = 960f;
	
	float TITLE_X =  0.25f;
	float TITLE_Y =  0.37f;
	float TITLE_W =  0.6f;
	float TITLE_H =  0.08f;
	
	float TEXT_X =  0.25f;
	float TEXT_Y =  0.35f;
	float TEXT_W =  0.6f;
	float TEXT_H =  0.35f;
	
	float BACK_X =  0.085f;
	float BACK_Y =  0.88f;
	float BACK_W =  0.38f;
	float BACK_H =  0.12f;
	
	float RL_X =  0.62f;
	float RL_Y =  0.88f;
	float RL_W =  0.38f;
	float RL_H =  0.12f;
	
	Rect rect = new Rect();
	Rect current = new Rect();

	Color color = new Color (1f, 1f, 1f, 1f);
	Color buttonColor = new Color(1f, 1f, 1f, 1.0f);
	
	float clickDuration = 0.4f;
	float clickTime = 0f;
	float lastProgress = 0f;
	bool requested = false;
	bool allowTouch = true;
	bool playClicked = false;
	bool backClicked = false;

	bool fadingIn = false;
	bool fadingOut = false;
	float fadingDuration = 0f;
	float fadingTime = 0f;
	
	
	void Start()
	{
		state = FULL_VERSION_STATE.START;
		base.Start();
	}
	
	void Update()
	{
		switch (state)
		{
		case FULL_VERSION_STATE.START:
			StartInput();
			break;
		case FULL_VERSION_STATE.NONE:
			break;
		case FULL_VERSION_STATE.SCREEN1:
			Screen1();
			break;
		case FULL_VERSION_STATE.SCREEN2:
			Screen2();
			break;
		case FULL_VERSION_STATE.SHOW_DIALOG:
			ShowDialog();
			break;
		case FULL_VERSION_STATE.EXIT:
			Exit();
			break;
		}
		
		if(playClicked || backClicked)
		{
			clickTime += Time.deltaTime;
			float progress = clickTime / clickDuration;
			// Progress isn't clamped here; the press ends once clickTime passes 0.4 s.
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

	void Screen1()
	{
		if(imageTime >= 0)
		{
			imageTime += Time.deltaTime;
			if(imageTime > 0.5f) cantouch = true;
			else cantouch = false;
			
		    if(imageTime > 1.5f) {
				imageTime = -1;
				
				textCol.a = 0;
				helperText.renderer.material.color = textCol;
			    helperText.renderer.enabled = true;
			    helperText.text = "Tap to continue";
			}
		}
		else
		{
			textCol.a = Mathf.Min(1f, textCol.a + Time.deltaTime*2);
			helperText.renderer.material.color = textCol;
			cantouch = true;
		}
		
		if(Input.GetMouseButton(0) && cantouch)
		{
			// Resetting imageTime to 0 makes SCREEN2 block taps for 0.5 s, so the same held press
			// doesn't skip the second screen.
			imageTime = 0;
			
			textCol.a = 0f;
			helperText.renderer.material.color = textCol;
			helperText.renderer.enabled = false;
			
			image = fvscreen2;
			state = FULL_VERSION_STATE.SCREEN2;
		}		
	}
	
	void Screen2()
	{
		if(imageTime >= 0)
		{
			imageTime += Time.deltaTime;
			if(imageTime > 0.5f) cantouch = true;
			else cantouch = false;
			
		    if(imageTime > 1.5f) {
				imageTime = -1;
				
				textCol.a = 0;
				helperText.renderer.material.color = textCol;
			    helperText.renderer.enabled = true;
			    helperText.text = "Tap to continue";
			}
		}
		else
		{
			textCol.a = Mathf.Min(1f, textCol.a + Time.deltaTime*2);
			helperText.renderer.material.color = textCol;
			cantouch = true;
		}
		
		if(Input.GetMouseButton(0) && cantouch)
		{
			// Moving to SHOW_DIALOG means that on the next Update the dialog is requested and the
			// machine goes idle in NONE.
			state = FULL_VERSION_STATE.SHOW_DIALOG;
			

			imageTime = 0;
			
			textCol.a = 0;
			helperText.renderer.material.color = textCol;
		    helperText.renderer.enabled = false;
			
		}
	}
	
	void ShowDialog()
	{
		requested = true;

		GUI.color = new Color(1f, 1f, 1f, 1f);

		fadingIn = true;

		state = FULL_VERSION_STATE.NONE;
		return;
	}
	
	void StartInput()
	{
		image = fvscreen1;

        helperText = GameObject.Find("helperText2").GetComponent<TextMesh>();
        helperText.renderer.enabled = false;
        OTObject bg = this;
        // The prompt goes below this sprite's centre by size.y/2.5; a sprite 960 tall puts it 384
        // units down. Its scale is halved, and origScale is kept for restoring.
        helperText.transform.position = new Vector3( bg.position.x, bg.position.y - bg.size.y/2.5f, helperText.transform.position.z);
        origScale = helperText.transform.localScale;
        helperText.transform.localScale = new Vector3(origScale.x/2f, origScale.y/2f, origScale.z/2f);
		
		cantouch = false;
		imageTime = 0;
        state = FULL_VERSION_STATE.SCREEN1;
	}
	
	#region Callback

	void ClickCallback()
	{
		if(playClicked) StartCoroutine( Play() );
		else if(backClicked) StartCoroutine( Close() );
	}

	void Exit()
	{
        requested = false;
		// Every press field is restored, so the next showing starts with the buttons enabled.
		clickDuration = 0.4f;
		clickTime = 0f;
		lastProgress = 1f;
		requested = false;
		playClicked = false;
		backClicked = false;
		allowTouch = true;

        helperText.transform.localScale = origScale;
        helperText.gameObject.renderer.enabled = false;
        state = FULL_VERSION_STATE.START;
		gameObject.SetActiveRecursively(false);
	}


	public IEnumerator Close()
	{		
		// Runs a 0.2 s FadeManager fade before and after the dialog is closed.
		FadeManager.FadeIn(0.2f);
		fadingOut = true;
		fadingDuration = 0.3f;

		yield return new WaitForSeconds(0.2f);

		fadingOut = false;

		ChallengeMenuManager.IsRenderingGUI = false;
		requested = false;
		FadeManager.FadeOut(0.2f);
        helperText.transform.localScale = origScale;
        
        helperText.gameObject.renderer.enabled = false;
        state = FULL_VERSION_STATE.EXIT;
        // Only in the "Dreams" scene is the game reset and the main menu loaded.
        if (Application.loadedLevelName == "Dreams")
        {
            Utils.ResetGame();
            LoadingManager.LoadScene("MainMenu");
        }
	}
	
	public IEnumerator Play()
	{
		fadingOut = true;
		fadingDuration = 0.3f;
		
		yield return new WaitForSeconds(0.3f);

		requested = false;
		ChallengeMenuManager.IsRenderingGUI = false;

        helperText.transform.localScale = origScale;
        helperText.gameObject.renderer.enabled = false;
        state = FULL_VERSION_STATE.EXIT;
        if (Application.loadedLevelName == "Dreams")
        {
            Utils.ResetGame();
            LoadingManager.LoadScene("MainMenu");
        }
        
		// The link opens after the state has already been set to EXIT and any scene load has been
		// started.
		Application.OpenURL(url);
	}

	IEnumerator AppleStore()
	{
		WWW www = new WWW(url);
		
		yield return www;
		
		
	}
	#endregion
	

	
	public void OnGUI()
	{
		if(requested)
		{		
			GUI.matrix = MainMenuManager.GUIMatrix;
			GUI.skin = MainMenuManager.Skin;

			rect.x = W * 0f;
			rect.y = H * 0f;
			rect.width = W * 1f;
			rect.height = H * 1f;

			Color prevColor = GUI.color;
			
			if(fadingIn)
			{
				fadingTime += Time.deltaTime;
				// Alpha is fadingTime/fadingDuration, the inverse while fading out; fadingTime
				// returns to 0 when either fade ends.
				color.a = Mathf.Min(1f, fadingTime/fadingDuration);
				if(fadingTime > fadingDuration)
				{
					fadingIn = false;
					fadingTime = 0f;
				}
				
			}
			else if(fadingOut)
			{
				fadingTime += Time.deltaTime;
				color.a = Mathf.Max(0, 1f - fadingTime/fadingDuration);
				if(fadingTime > fadingDuration)
				{
					fadingOut = false;
					fadingTime = 0f;
				}
			}
				
			GUI.color = color;
			GUI.Window(0, rect, DoWindow, string.Empty);
			
			GUI.color = prevColor;
			
		}
	}
	
	private void DoWindow(int windowId)
	{		
		rect.x = W *  TEXT_X;
		rect.y = H *  TEXT_Y;
		rect.width = W * TEXT_W;
		rect.height = H * TEXT_H;
		
		GUI.Label(rect, wheelText);
		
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
			// Escape counts as No while held; during a press, an offset copy is drawn and its
			// clicks are ignored.
			if(GUI.Button(rect, "No", MainMenuManager.Options.lbBtnStyle) || Input.GetKey(KeyCode.Escape))
			{
				if(allowTouch) 
				{
					Click(rect);
					backClicked = true;
				}
			}
		}
		
		{
		// Unlike the dialog in Flow6InfoNewElement, the Yes button is always drawn here.
		rect.x = W * RL_X;
		rect.y = H * RL_Y;
		rect.width = W * RL_W;
		rect.height = H * RL_H;
		
		if(playClicked)
		{
			Color prevColor = GUI.color;
			GUI.color = buttonColor;
			UpdateRect(rect);
			GUI.Button(current, "Yes", MainMenuManager.Options.rbBtnStyle);
			GUI.color = prevColor;
		}
		else if(GUI.Button(rect, "Yes", MainMenuManager.Options.rbBtnStyle))
		{
			if(allowTouch) 
			{
				Click(rect);
				playClicked = true;
			}
		}
		}
	}
	
	#region timer callbacks
	void UpdateRect(Rect r)
	{
		current.Set(r.x, r.y, r.width, r.height);
		float _lastProgress = clickTime/clickDuration;
		// With 0.01*H = 9.6, the button moves 4.8 units down at progress 0.5 and is back at 0 at
		// progress 1. GUI y grows downward, so subtracting a negative amount lowers it.
		current.y -= (_lastProgress <= 0.5f) ? (-0.01f * H) * _lastProgress : (-0.01f * H) * (1f - _lastProgress);
	}
	
	void Click(Rect r)
	{
		//---------- SOUND ----------------------------
		if(PlayerStatInfo.IsSoundOn)
		{
			// Sound plays only when enabled: through AudioManager in the "Dreams" scene and
			// through MenuSounds elsewhere.
			if(Application.loadedLevelName == "Dreams") AudioManager.Instance.PlaySound(AudioManager.SOUND_PLAY.MENU_TAP, false);
			else MenuSounds.PlayClickSound();
		}
		
		allowTouch = false;
		clickTime = 0f;
		current.Set(r.x, r.y, r.width, r.height);
	}
	#endregion
}
