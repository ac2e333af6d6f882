/*
 * Drives one clickable slot on the challenge wheel. A tap that does not move more than 50 px
 * between press and release opens a full-screen popup, or starts the full-version flow for a demo
 * slot; any other input feeds the shared drag state in ChallengeMenuManager. The coroutines Show,
 * Close and Play set fade flags that OnGUI advances each frame, and they toggle
 * ChallengeMenuManager.IsRenderingGUI, which blocks OnInput while the popup is up. Pressing Back
 * or Play starts a 0.4 s pulse in Update; when it finishes, ClickCallback starts Close or Play.
 */
using UnityEngine;
using System.Collections;

public class WheelElement : OTSprite
{
	
	public int				number;
	public UnityEngine.GameObject				textObj;
	public bool isDemo;
	public UnityEngine.GameObject[] occluders;
	public string wheelText;
	
	private Rect 			r = new Rect(0,0,0,0);
	private Rect			current = new Rect();
	private Color color = new Color(1,1,1,1);
	private Color buttonColor = new Color(1,1,1,1);
	/// <summary>
	/// Virtual 640x960 GUI space; the layout fractions below are multiplied by these and scaled to
	/// the screen through MainMenuManager.GUIMatrix.
	/// </summary>
	private float W = 640, H = 960;
	private float TITLE_X = 0.25f, TITLE_Y = 0.37f, TITLE_W = 0.6f, TITLE_H = 0.08f;
	private float TEXT_X = 0.25f, TEXT_Y = 0.35f, TEXT_W = 0.6f, TEXT_H = 0.35f;
	private float BACK_X, BACK_Y = 0.88f, BACK_W = 0.38f, BACK_H = 0.12f;
	private float RL_X = 0.62f, RL_Y = 0.88f, RL_W = 0.38f, RL_H = 0.12f;
	
	private bool			_isTouched;
	private bool			_firstClicked;
	private bool			_unlockedLevel;
	
	/// <summary>
	/// Gates OnGUI: the popup is drawn only while this is true.
	/// </summary>
	private bool			requested = false;
	private float 			clickTime = 0;
	private float			lastProgress = 0;
	private float			clickDuration = 0.4f;
	private bool			allowTouch = true;
	private bool			playClicked = false;
	private bool			backClicked = false;
	private bool			fadingIn = false;
	private bool			fadingOut = false;
	private float			fadingDuration = 0;
	private float			fadingTime = 0;

    /// <summary>
    /// Static, so every wheel element shares one press/release pair.
    /// </summary>
    private static Vector2 _firstTouchPosition, _secondTouchPosition;

	protected override void Start()
	{
		base.Start();
        // Routes sprite input events to OnInput.
        onInput = OnInput;
		
		this.textObj = Func.FindChild(gameObject, "text");
		
		r = new Rect(0,0,0,0);
		
		UnityEngine.GameObject obj = UnityEngine.GameObject.Find("ChallengeLayer");
        occluders = new UnityEngine.GameObject[2];
	}
	
	protected override void Update()
	{
		base.Update();
        if(playClicked || backClicked)
		{
			clickTime += UnityEngine.Time.deltaTime;
			
			float p = clickTime / clickDuration;
			// Alpha dips to 0 at the half-way point and rises back, e.g. p = 0.25 or p = 0.75 both
			// give 0.5.
			buttonColor.a = (p>0.5f)?(p*2-1):(1-p*2);
			if(clickTime > clickDuration)
			{
				// Runs once the 0.4 s pulse ends; clearing the flags afterwards re-enables the
				// buttons.
				ClickCallback();
				
				allowTouch = true;
				playClicked = false;
				backClicked = false;
			}
			lastProgress = p;
		}
	}
	
	private void UpdateRect(Rect r)
	{
		// Copies the rest rectangle so the offset below is applied fresh each frame instead of
		// accumulating.
		current.Set(r.x, r.y, r.width, r.height);
		float p = clickTime / clickDuration;
		// Pressed-button offset. While p <= 0.5, y grows by 0.01*H*p. For example, at p = 0.5 that
		// is 4.8 px down. After the half-way point it sits 0.01*H*(1-p) below the rest position,
		// ending at 0.
		current.y -= (p <= 0.5f) ? -0.01f * H * p : -0.01f * H * (1 - p);
	}
	
	private void Click(Rect r)
	{
		if(PlayerStatInfo.IsSoundOn)
		{
			MenuSounds.PlayClickSound();
		}
		
		// Blocks further button presses until Update finishes the pulse.
		allowTouch = false;
		clickTime = 0;
		current.Set(r.x, r.y, r.width, r.height);
	}
	
	private void ClickCallback()
	{
		// If both flags were ever set, Play wins.
		if(playClicked) 
		{
			StartCoroutine(Play());
		}
		else if(backClicked) 
		{
			StartCoroutine(Close());
		}
	}
	
	public void OnInput( OTObject owner ) 
    {
        if (ChallengeMenuManager.IsRenderingGUI)
        {
            // The popup owns input while it is shown, so wheel taps and drags are ignored.
            return;
        }

		if (UnityEngine.Input.GetMouseButtonDown(0)) 
		{
			_firstClicked = true;
			_isTouched = false;
			ChallengeMenuManager.ClickedY = UnityEngine.Input.mousePosition.y;
            _firstTouchPosition = UnityEngine.Input.mousePosition;
            _secondTouchPosition = Vector2.zero;

		}
		
		if (UnityEngine.Input.GetMouseButtonUp(0)) 
		{
            ChallengeMenuManager.CheckCollision();
			_isTouched = true;
            // Vector2.zero acts as the "not released yet" marker set on press.
            _secondTouchPosition = UnityEngine.Input.mousePosition;
		}
		
		if(ChallengeMenuManager.IsDragging)
		{
            ChallengeMenuManager.UpdateDrag(UnityEngine.Input.mousePosition.y);
		}

        // A press that travels far is a drag, not a tap: down at (100,200) and up at (100,260) is
        // 60 px, so the tap is cancelled.
        if (_secondTouchPosition != Vector2.zero &&
            Vector2.Distance(_firstTouchPosition, _secondTouchPosition) > 50)
        {
            _firstClicked = false;
            _isTouched = false;
        }
		
		if (_isTouched && !ChallengeMenuManager.IsRenderingGUI) 
		{
			// Locked slots ignore taps; Unlock, SetToPassed and SetToDemo are what make a slot
			// tappable.
			if (_firstClicked && _unlockedLevel) 
			{
				_firstClicked = false;
				_isTouched = false;
                ChallengeMenuManager.IsDragging = false;
                    if (isDemo)
                    {
                        StartCoroutine(MainMenuManager._instance.PlayFullVersion());
                    }
                    else
                    {
                        StartCoroutine(Show());
                    }
			}
		}
		else 
		{
            // Any call that is not a completed tap keeps the wheel in drag mode and refreshes the
            // reference Y.
            ChallengeMenuManager.IsDragging = true;
            ChallengeMenuManager.ClickedY = UnityEngine.Input.mousePosition.y;
		}
	}
	
	public void Unlock(int number)
	{
		// Alternates textures by parity, e.g. number 4 takes the even texture.
		if(number%2==0)
		{
			this.image=ChallengeMenuManager.AvailableChallengeTexEven;
		}
		else
		{
			this.image=ChallengeMenuManager.AvailableChallengeTexOdd;			
		}
	
		_unlockedLevel = true;
	}
	
	public void SetToPassed()
	{
		this.image=ChallengeMenuManager.PassedChallengeTex;	
		textObj.renderer.enabled = false;
		_unlockedLevel = true;
	}
	
	public void SetToDemo()
	{
		this.isDemo = true;
		this.image = ChallengeMenuManager.DemoChallengeTex;
		textObj.renderer.enabled = false;
		_unlockedLevel = true;
	}
	
	public IEnumerator Show()
	{
		MainMenuManager.SpawnSparks();
		
		// Delay lets the sparks play before the popup appears.
		yield return new WaitForSeconds(0.32f);
		
		requested = true;
		// Setting this blocks OnInput on every wheel element until Close or Play clears it.
		ChallengeMenuManager.IsRenderingGUI = true;
		
		fadingIn = true;
		fadingDuration = 0.4f;
		
		yield return new WaitForSeconds(0.4f);
		
		fadingIn = false;
	}
	
	public IEnumerator Close()
	{
		fadingOut = true;
		fadingDuration = 0.4f;
		
		yield return new WaitForSeconds(0.4f);
		
		fadingOut = false;
		
		// Input is re-enabled only after the fade-out has finished.
		ChallengeMenuManager.IsRenderingGUI = false;
		requested = false;
	}
	
	public IEnumerator Play()
	{
		FadeManager.FadeIn(0.3f);
		fadingOut = true;
		fadingDuration = 0.3f;
		
		yield return new WaitForSeconds(0.30f);
		
		requested = false;
		ChallengeMenuManager.IsRenderingGUI = false;
		
		// Builds an enum name such as CHALLENGE_3 for number 3; Enum.Parse throws if no such
		// member exists.
		Utils.LEVEL level = (Utils.LEVEL)System.Enum.Parse(typeof(Utils.LEVEL), "CHALLENGE_" + number);
		
		LevelManager.SetTmpLevel(level);
	
		LoadingManager.LoadScene("Dreams");
		
		// Tells the main menu which layer to show on return.
		MainMenuManager.switchToLayer = "ChallengeLayer";
	}
	
	public void OnGUI()
	{
		if(requested)
		{	
			GUI.matrix = MainMenuManager.GUIMatrix;
			GUI.skin = MainMenuManager.Skin;
			
			r.x = W*0;
			r.y = H*0;
			r.width = W*1;
			r.height = H*1;
			
			Color c = GUI.color;
			
			// Fade progress is time-based, e.g. 0.2 s into a 0.4 s fade-in gives alpha 0.5; when
			// neither flag is set, the last alpha is kept.
			if(fadingIn)
			{
				fadingTime += Time.deltaTime;
				
				color.a = Mathf.Min(1, fadingTime / fadingDuration);
				
				if(fadingTime > fadingDuration)
				{
					fadingIn = false;
					fadingTime = 0;
				}
			}
			else if(fadingOut)
			{
				fadingTime += Time.deltaTime;
				
				color.a = Mathf.Max(0, 1 - (fadingTime / fadingDuration));
				
				if(fadingTime > fadingDuration)
				{
					fadingOut = false;
					fadingTime = 0;
				}
			}
			
			GUI.color = color;
			
			GUI.Window(0, r, DoWindow, string.Empty);
			
			// Restores the caller's color so later GUI drawing is not tinted.
			GUI.color = c;
		}
	}
	
	private void DoWindow(int windowId)
	{		
        // One rectangle is reused for each element, so every block must set all four fields.
        r.x = W * TEXT_X;
        r.y = H * TEXT_Y;
        r.width = W * TEXT_W;
        r.height = H * TEXT_H;

		GUI.Label(r, wheelText);
		
		// BACK_X is never assigned, so the Back button starts at x = 0, and y = 0.88*960 = 844.8.
		r.x = W * BACK_X;
		r.y = H * BACK_Y;
		r.width = W * BACK_W;
		r.height = H * BACK_H;
		
		// While pressed, the button is redrawn offset and pulsing, and its return value is
		// ignored.
		if(backClicked)
		{
			Color c = GUI.color;
			
			GUI.color = buttonColor;
			
			UpdateRect(r);
			GUI.Button(current, "Back", MainMenuManager.Options.lbBtnStyle);
				
			GUI.color = c;
		}
		else if(GUI.Button(r, "Back", MainMenuManager.Options.lbBtnStyle) || (Input.GetKey(KeyCode.Escape))) 
		{
			if(allowTouch)
			{
				Click(r);
				backClicked = true;
			}
		}
		
		// Play sits at x = 0.62*640 = 396.8, to the right of Back.
		r.x = W * RL_X;
		r.y = H * RL_Y;
		r.width = W * RL_W;
		r.height = H * RL_H;
		
		if(playClicked)
		{
			Color c = GUI.color;
			
			GUI.color = buttonColor;
			
			UpdateRect(r);
			GUI.Button(current, "Play", MainMenuManager.Options.rbBtnStyle);
			
			GUI.color = c;
		}
		else if(GUI.Button(r, "Play", MainMenuManager.Options.rbBtnStyle))
		{
			if(allowTouch)
			{
				Click(r);
				playClicked = true;
			}
		} 
	}
}
