/*
 * Runs a six-step shop tutorial overlay through a finite state machine. Assigning actualTutorial
 * opens a step only while that step's isActive flag is true. The step then moves blackPlain to its
 * anchor, clears and saves its progress flag, and enters EnterTutorialState. Each frame, Update
 * places the text and arrow for the current step and then ticks the FSM. Two separate lerps handle
 * the overlay fade and the arrow fade, and each moves forward only when Faidinig or ArrowFaidinig
 * is called. A tap on the arrow enters ExitTutorialState and performs the step's shop action.
 */
using UnityEngine;

public class ShoopTutorial : MonoBehaviour {
	/// <summary>
	/// END_TUTORIAL has no case in the setter, so assigning it leaves _actualTutorial unchanged.
	/// </summary>
	public enum SHOOP_TUTORIAL {
		TUTORIAL_1,
		TUTORIAL_2,
		TUTORIAL_3,
		TUTORIAL_4,
		TUTORIAL_5,
		TUTORIAL_6,
		
		END_TUTORIAL
	};
	
	//data for fade
	private float alpha;
	/// <summary>
	/// start is the elapsed seconds and end the duration; start / end is the lerp fraction from
	/// startAlpha to endAlpha.
	/// </summary>
	private float start;
	private float end;
	private float startAlpha;
	private float endAlpha;
	
	
	//data for fade
	private float arrowAlpha;
	private float arrowStart;
	private float arrowEnd;
	private float arrowStartAlpha;
	private float arrowEndAlpha;
	
	
	private bool fading = false;
	private bool arrowFading = false;
	
	/// <summary>
	/// Assigned in Start, not in Awake, so the static FadeIn, FadeOut and GetAlpha work only after
	/// Start has run.
	/// </summary>
	public static ShoopTutorial instance;
	
	public OTFilledSprite tutorialLayer;
	public OTAnimatingSprite arrow;
	public OTSprite blackPlain;
	public MenuPowerUpItem menuItem;
	public OTSprite PossesButton;
	public OTSprite BackBuyButton;
	public OTSprite BackShoopButton;
	public CircleMotion bigCircle;
	public CircleMotion smalCircle;
	public ClockElementRotater rotater;
	public TextMesh tutorialTxt;
	private float textAlpha;
	/// <summary>
	/// Channels are divided by 255 to give Unity's 0–1 range; alpha 0 makes the text invisible
	/// until Faidinig raises it.
	/// </summary>
	private Color textCol = new Color(200/255.0f, 241/255.0f, 255/255.0f, 0);
	
	private Vector3 origScale;
	
	/// <summary>
	/// These defaults are replaced in Start by the saved PlayerStatInfo flags.
	/// </summary>
	public bool isActive1 = true;
	public bool isActive2 = true;
	public bool isActive3 = true;
	public bool isActive4 = true;
	public bool isActive5 = true;
	public bool isActive6 = true;
		
	public bool EmptySlot = true;
	
	
	public Transform tut1Pos;
	public Transform tut2Pos;
	public Transform tut3Pos;
	public Transform tut4Pos;
	public Transform tut5Pos;
	public Transform tut6Pos;
	
	public string opis1 = string.Empty;
	public string opis2 = string.Empty;
	public string opis3 = string.Empty;
	public string opis4 = string.Empty;
	public string opis5 = string.Empty;
	public string opis6 = string.Empty;
	
	private Vector3 tempPos = Vector3.zero;
	
	/// <summary>
	/// This field is public, so assigning it directly skips the setter's once-only check and side
	/// effects.
	/// </summary>
	public SHOOP_TUTORIAL _actualTutorial = SHOOP_TUTORIAL.END_TUTORIAL;
	
	public SHOOP_TUTORIAL actualTutorial{
		get {
			return _actualTutorial;
		}
		set {
			// Each step opens at most once per saved progress. Assigning TUTORIAL_2 a second time
			// finds isActive2 false and does nothing.
			switch(value) {
			case SHOOP_TUTORIAL.TUTORIAL_1:
				if(isActive1) {
					_actualTutorial = value;
					
					blackPlain.transform.position = tut1Pos.position;
					isActive1 = false;
					
					PlayerStatInfo.IsShoopTutorialActive1 = false;
					// Only step 1 also clears IsShoopTutorialEnter.
					PlayerStatInfo.IsShoopTutorialEnter = false;
					
					ChangeState(EnterTutorialState.Instance);
					
					// Saving after the flag is cleared stops the step from replaying after a
					// restart.
					PlayerStatInfo.SaveStatInfo();
				}
			break;
			
			case SHOOP_TUTORIAL.TUTORIAL_2:
				if(isActive2) {
					_actualTutorial = value;
					
					blackPlain.transform.position = tut2Pos.position;
					isActive2 = false;
					
					PlayerStatInfo.IsShoopTutorialActive2 = false;
					
					ChangeState(EnterTutorialState.Instance);
					
					PlayerStatInfo.SaveStatInfo();
				}
			break;
			
			case SHOOP_TUTORIAL.TUTORIAL_3:
				if(isActive3) {
					_actualTutorial = value;
					
					blackPlain.transform.position = tut3Pos.position;
					isActive3 = false;
					
					PlayerStatInfo.IsShoopTutorialActive3 = false;
					
					ChangeState(EnterTutorialState.Instance);
					
					PlayerStatInfo.SaveStatInfo();
				}
			break;
			
			case SHOOP_TUTORIAL.TUTORIAL_4:
				if(isActive4) {
					_actualTutorial = value;
					
					blackPlain.transform.position = tut4Pos.position;
					isActive4 = false;
					
					PlayerStatInfo.IsShoopTutorialActive4 = false;
					
					ChangeState(EnterTutorialState.Instance);
					
					PlayerStatInfo.SaveStatInfo();
				}
			break;
			
			case SHOOP_TUTORIAL.TUTORIAL_5:
				if(isActive5) {
					_actualTutorial = value;
					
					blackPlain.transform.position = tut5Pos.position;
					isActive5 = false;
					
					PlayerStatInfo.IsShoopTutorialActive5 = false;
					
					ChangeState(EnterTutorialState.Instance);
					
					PlayerStatInfo.SaveStatInfo();
				}
			break;
			
			case SHOOP_TUTORIAL.TUTORIAL_6:
				if(isActive6) {
					_actualTutorial = value;
					
					blackPlain.transform.position = tut6Pos.position;
					isActive6 = false;
					
					PlayerStatInfo.IsShoopTutorialActive6 = false;
					
					ChangeState(EnterTutorialState.Instance);
					
					PlayerStatInfo.SaveStatInfo();
				}
			break;
			}
		}
	}
	
	public FiniteStateMachine<ShoopTutorial> FSM = new FiniteStateMachine<ShoopTutorial>();
	
	void Awake() {
	}
	
	// Use this for initialization
	void Start () {
		instance = this;
		
		// The FSM starts in ExecuteTutorialState; the actualTutorial assignment below can then
		// switch it to EnterTutorialState, so this line must run first.
		FSM.Configure(instance, ExecuteTutorialState.Instance);
		
		tutorialLayer.size = new Vector2(Screen.width, Screen.height);
		
		origScale = tutorialTxt.transform.localScale;
		
		isActive1 = PlayerStatInfo.IsShoopTutorialActive1;
		isActive2 = PlayerStatInfo.IsShoopTutorialActive2;
		isActive3 = PlayerStatInfo.IsShoopTutorialActive3;
		isActive4 = PlayerStatInfo.IsShoopTutorialActive4;
		isActive5 = PlayerStatInfo.IsShoopTutorialActive5;
		isActive6 = PlayerStatInfo.IsShoopTutorialActive6;
		
		// Start opens only step 1 here.
		if(isActive1)
			instance.actualTutorial = SHOOP_TUTORIAL.TUTORIAL_1;
		else
			instance.actualTutorial = SHOOP_TUTORIAL.END_TUTORIAL;
		
		// Arrow taps are routed to OnArrowInput.
		arrow.onInput = OnArrowInput;
	}
	
	// Update is called once per frame
	void Update () {
		LunchTutorial();
		FSM.Update();
	}

	public void LunchTutorial() {
		// Every frame the text follows blackPlain, with z forced to -150.
		tempPos = blackPlain.transform.position;
		tempPos.z = -150;
		tutorialTxt.transform.position = tempPos;
		
		// END_TUTORIAL matches no case, so only the text position is updated.
		switch(actualTutorial) {
		case SHOOP_TUTORIAL.TUTORIAL_1:
			LunchTutorial1();
			break;

		case SHOOP_TUTORIAL.TUTORIAL_2:
			LunchTutorial2();
			break;

		case SHOOP_TUTORIAL.TUTORIAL_3:
			LunchTutorial3();
			break;

		case SHOOP_TUTORIAL.TUTORIAL_4:
			LunchTutorial4();
			break;
			
		case SHOOP_TUTORIAL.TUTORIAL_5:
			LunchTutorial5();
			break;

		case SHOOP_TUTORIAL.TUTORIAL_6:
			LunchTutorial6();
			break;
		}
		
	}
	
	public void LunchTutorial1() {
		tutorialTxt.text = Func.BreakText(opis1, 20);
		
		arrow.position = menuItem.position;
		// Base sizes are multiplied by the ratio of the screen size to Utils.DestinityWidth and
		// Utils.DestinityHeight on each axis.
		arrow.size = new Vector2(188 * (Screen.width/Utils.DestinityWidth), 184 * (Screen.height/Utils.DestinityHeight));
	}
	
	public void LunchTutorial2() {
		tutorialTxt.text = Func.BreakText(opis2, 20);
		
		arrow.position = PossesButton.position;
		arrow.size = new Vector2(478 * (Screen.width/Utils.DestinityWidth), 454 * (Screen.height/Utils.DestinityHeight));
	}
	
	public void LunchTutorial3() {
		tutorialTxt.text = Func.BreakText(opis3, 20);
		
		arrow.position = BackBuyButton.position;
		arrow.size = new Vector2(256 * (Screen.width/Utils.DestinityWidth), 256 * (Screen.height/Utils.DestinityHeight));
	}
	
	public void LunchTutorial4() {
		tutorialTxt.text = Func.BreakText(opis4, 20);
		
		arrow.position = BackShoopButton.position;
		arrow.size = new Vector2(256 * (Screen.width/Utils.DestinityWidth), 256 * (Screen.height/Utils.DestinityHeight));
	}
	
	public void LunchTutorial5() {	
		// Step 5 changes only the text; the arrow stays where the last step put it.
		tutorialTxt.text = Func.BreakText(opis5, 20);
	}

	public void LunchTutorial6() {
		tutorialTxt.text = Func.BreakText(opis6, 20);
		
		arrow.position = menuItem.position;
		// The arrow is twice the menu item's size, with no screen scaling.
		arrow.size = menuItem.size * 2.0f;
	}
	
	public void ShowTutInfo() {
		
	}
	
	/// <summary>
	/// Moves the overlay fade forward by deltaTime and snaps to endAlpha once the elapsed time
	/// reaches the duration. Text and arrow use alpha × 2.5: fading in over 1 s from 0, at 0.4 s
	/// alpha is 0.22 and they get 0.55; at the end they get 1.375.
	/// </summary>
	public void Faidinig() {
        if (fading)
        {
            start += Time.deltaTime;
            if (start >= end)
            {
                alpha = endAlpha;
                fading = false;
            }
            else
            {
                alpha = Mathf.Lerp(startAlpha, endAlpha, start / end);
            }	
			
			textCol.a = alpha * 2.5f;
			
			arrow.alpha = alpha * 2.5f;
			
			tutorialTxt.renderer.material.color = textCol;
			// Renderers and overlay input are switched off only at exactly 0, which a fade-out
			// reaches by snapping to endAlpha 0.
			tutorialTxt.renderer.enabled = alpha == 0 ? false : true;
			
			tutorialLayer.registerInput = alpha == 0 ? false : true;
			
			arrow.renderer.enabled = alpha == 0 ? false : true;
			blackPlain.GetComponent<MeshRenderer>().enabled = alpha == 0 ? false : true;
        }
	}
	
	/// <summary>
	/// The arrow's own fade, independent of the overlay fade; both write the arrow's alpha, so
	/// whichever runs later in a frame takes effect.
	/// </summary>
	public void ArrowFaidinig() {
		if(arrowFading) {
			arrowStart += Time.deltaTime;
			if(arrowStart >= arrowEnd) {
				arrowAlpha = arrowEndAlpha;
				arrowFading = false;
			}
			else {
				arrowAlpha = Mathf.Lerp(arrowStartAlpha, arrowEndAlpha, arrowStart / arrowEnd);
			}
			arrow.GetComponent<OTSprite>().alpha = arrowAlpha;
			arrow.GetComponent<MeshRenderer>().enabled = arrowAlpha == 0 ? false : true;
		}
	}
	
	//---------------------------------------------------------------------
	
	public void ChangeState(FSMState<ShoopTutorial> e) {
		FSM.ChangeState(e);
	}
	
	//---------------------------------------------------------------------
	
	public static void FadeIn(float time)
	{
		// Static wrappers that go through instance.
		instance._FadeIn(time);
	}
	public static void FadeOut(float time)
	{
		instance._FadeOut(time);
	}
	
	/// <summary>
	/// Returns -1 when no overlay fade is running, which is not a real alpha value.
	/// </summary>
	public static float GetAlpha()
    {
        if (instance.fading)
            return instance.alpha;
        return -1;
    }
	
	public void _FadeIn(float time)
	{
		// The overlay is moved to the camera view position before each fade.
		tutorialLayer.GetComponent<OTSprite>().position = OT.view.position;
		fading = true;
		start = 0;
		end = time;
		// Starting from the current alpha lets a fade reversed mid-way continue without a jump.
		startAlpha = alpha;
		// The overlay fades in to 0.55, not 1.
		endAlpha = 0.55f;
	}
	
	public void _FadeOut(float time)
	{
		tutorialLayer.GetComponent<OTSprite>().position = OT.view.position;
		fading = true;
		start = 0;
		end = time;
		startAlpha = alpha;
		endAlpha = 0;
       
	}
	
	//---------------------------------------------------------------------
	
	public void _ARROWFadeIn(float time)
	{
		arrowFading = true;
		arrowStart = 0;
		arrowEnd = time;
		arrowStartAlpha = arrowAlpha;
		arrowEndAlpha = 1;
		
        // Uses the alpha before the fade, so a fade-in from 0 keeps the renderer off until
        // ArrowFaidinig sets a non-zero alpha.
        arrow.GetComponent<MeshRenderer>().enabled = arrowAlpha == 0 ? false : true;
	}
	
	public void _ARROWFadeOut(float time)
	{
		arrowFading = true;
		arrowStart = 0;
		arrowEnd = time;
		arrowStartAlpha = arrowAlpha;
		arrowEndAlpha = 0;
       
        arrow.GetComponent<MeshRenderer>().enabled = arrowAlpha == 0 ? false : true;
	}
	
	//---------------------------------------------------------------------
	
	public void SetAlpha(float a)
	{
		alpha = a;
	}
	
	public void FadeScreen() {
		tutorialLayer.GetComponent<OTSprite>().position = OT.view.position;
		// Sets alpha to 1 without starting a fade; visuals change only when Faidinig runs with
		// fading set.
		alpha = 1;
	}
	
	//---------------------------------------------------------------------
	
	// Event handler for a touch input.
	public void OnArrowInput(OTObject owner)
	{
		// Taps are ignored while StateGPManager.CanDrawn() is false.
		if(!StateGPManager.CanDrawn())
				return;
		
		// ExitTutorialState is entered for every step, including 5 and 6, which take no further
		// action.
		ChangeState(ExitTutorialState.Instance);
		
		switch(_actualTutorial) {
		case SHOOP_TUTORIAL.TUTORIAL_1:
			ShoopManager.ActualMenuItem = menuItem;
		
			// The camera view jumps to the buy background, and the buy panel is filled from
			// menuItem.
			OT.view.position = ShoopManager.BuyBackground.position;
		    StateGPManager.SetCanDrawn(false);
			ShoopManager.SetBuyInfo(menuItem.frameIndex,menuItem.level,menuItem.cost,menuItem.upgradeCost, menuItem.secondUpgradeCost);
			ShoopManager.SAudioSource.PlayOneShot(ShoopManager.instance.tapSound);
			break;
		
		case SHOOP_TUTORIAL.TUTORIAL_2:
			// Compares against ShoopManager.ActualMenuItem, which the step 1 tap assigns; with too
			// little mana only the state change happens.
			if(PlayerStatInfo.Mana >= ShoopManager.ActualMenuItem.cost)
			{
				ShoopManager.PossesButtonClick(menuItem);
		    	StateGPManager.SetCanDrawn(false);
			}
			break;
		
		case SHOOP_TUTORIAL.TUTORIAL_3:
			ShoopManager.BackBuyButtonClick(BackBuyButton);
		    StateGPManager.SetCanDrawn(false);
			break;
		
		case SHOOP_TUTORIAL.TUTORIAL_4:
			// Unlike steps 1–3, step 4 does not clear CanDrawn.
			ShoopManager.BackShoopButtonClick(BackShoopButton);
			break;
			
		case SHOOP_TUTORIAL.TUTORIAL_5:
			
			break;
		case SHOOP_TUTORIAL.TUTORIAL_6:
			if(isActive6)
			{}
			break;
		}
	}
}
