/*
 * Builds a grid of challenge buttons as children of a vertical dragger object and scrolls it by
 * mouse drag. The dragger springs back past its ends with iTween. Awake stores the single
 * instance, which every static accessor and wrapper uses. LevelManager.CreateLevel calls
 * InitButtons in the MainMenu scene. InitButtons counts the consecutive challenge levels and
 * creates that many inactive buttons. A press on the dragger records ClickedY, each later input
 * call moves it by the mouse delta, and a release calls _CheckCollision to spring it back inside
 * [0, limitY]. UpdateImagePositions lays the children out relative to the screen width, and Update
 * calls it again each frame until every button exists.
 */
using UnityEngine;
using System;
using System.Collections;

public class ChallengeMenuManager : MonoBehaviour
{
   
    private static ChallengeMenuManager _instance = null;
	
	/// <summary>
	/// Overwritten by InitButtons; the buttons array below is sized from the value this field has
	/// when the instance is created.
	/// </summary>
	public static int CHALLENGE_COUNT = 55;
	public static int COLUMNS = 4;
    
    public GameObject[] buttons = new GameObject[CHALLENGE_COUNT];

    public float offset = 100;
    
    public OTObject challengeBackButton;
    public OTObject wheelInfoBackButton;
    public OTObject wheelInfoEnterButton;
    
    public OTObject dragger;
    public OTObject wheelInfoLayer;
    public GameObject limit;

    private bool  touched = false;
    
    public GameObject buttonPrefab;

    private Color textCol = new Color(200f/255, 241f/255, 1f, 1);

    public Texture passedChallengeTex;
    public Texture availableChallengeTexEven;
    public Texture availableChallengeTexOdd;
    public Texture demoChallengeTex;

    private float limitY;
    private Vector2 _beginPosition;
    private Vector2 _wheelInfoBeginPosition;

    public static bool acceptTouch = true;

    private static bool _isDragging = false;
    private static bool _isRenderingGUI = false;

    private bool _isUpdatePositionRequest = false;
    private bool _isUpdatedPosition = true;

    private static float _clickedY = 0f;
    
    /// <summary>
    /// Scratch vector shared by the drag step and the spring tween update.
    /// </summary>
    private static Vector2 tmpPos = new Vector2();

    /// <summary>
    /// The last two mouse heights; their difference at release sets the fling distance in
    /// _SpringEffect.
    /// </summary>
    private static float mouseY;
    private static float prevMouseY;

    private static bool upTouched = false;
    private static bool downTouched = false;

    private static Vector2 defaultDraggerPos;
    #region EDITOR INIT
    void Start()
    {
        _Initialize();
        LevelManager.CreateLevel();
    }
    #endregion

    void Update()
    {
        // Retries a layout that found fewer children than CHALLENGE_COUNT.
        if( _isUpdatePositionRequest && !_isUpdatedPosition )
        {
            UpdateImagePositions();
        }

        // Space or Escape goes back from the challenge layer, or quits from the main menu when the
        // options GUI is not showing.
        if( Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.Escape) )
        {
            if( LayerManager.CurrentLayer == LayerManager.ChallengeLayer )
            {            
                GoBack();
            }
            else if( LayerManager.CurrentLayer == LayerManager.MainMenuLayer && !MainMenuManager.Options.IsRenderingGUI() )
            {
                Application.Quit();
            }
        }
    }

    void Awake()
    {
        _instance = this;
    }

    #region STATIC INTERFACE

    public static bool IsDragging { get { return _isDragging; } set { _isDragging = value; } }
    public static bool IsRenderingGUI { get { return _isRenderingGUI; } set { _isRenderingGUI = value; } }

    public static OTObject Dragger { get { return _instance.dragger; } }

    public static float ClickedY { get { return _clickedY; } set { _clickedY = value; } }

    public static Vector2 BeginPosition { get { return _instance._beginPosition; } set { _instance._beginPosition = value; } }
    public static Vector2 WheelInfoBeginPosition { get { return _instance._wheelInfoBeginPosition; } set { _instance._wheelInfoBeginPosition = value; } }

    public static GameObject Limit { get { return _instance.limit; } set { _instance.limit = value; } }

    public static Texture PassedChallengeTex { get { return _instance.passedChallengeTex; } set { _instance.passedChallengeTex = value; } }
    public static Texture AvailableChallengeTexEven { get { return _instance.availableChallengeTexEven; } set { _instance.availableChallengeTexEven = value; } }
    public static Texture AvailableChallengeTexOdd { get { return _instance.availableChallengeTexOdd; } set { _instance.availableChallengeTexOdd = value; } }
    public static Texture DemoChallengeTex { get { return _instance.demoChallengeTex; } set { _instance.demoChallengeTex = value; } }
    #endregion

    private void GoBack()
    {   
        MainMenuManager.SpawnSparks();
        // Only y is reset, to defaultDraggerPos.y, which _Initialize sets to 0.
        dragger.position = new Vector2(dragger.position.x, defaultDraggerPos.y);
        
        // Restores the level saved by LevelManager.SetTmpLevel, if there is one.
        LevelManager.RevertTmpLevel();
        LayerManager.SwitchToLayer(LayerManager.MainMenuLayer);
        touched = false;
    }

    #region EVENT HANDLER
    public void OnInputChallengeBackButton(OTObject owner)
    {
        if( IsRenderingGUI )
        {
            return;
        }
        if(Input.GetMouseButtonDown(0))
        {
            touched = true;
        }
        // A release counts only after a press was seen here, so a press elsewhere followed by a
        // release on this button does nothing.
        if(Input.GetMouseButtonUp(0) && touched == true)
        {
            GoBack();
        }
    }

    public void OnInputWheelInfoBackButton(OTObject owner)
    {
        MainMenuManager.SpawnSparks();
        LayerManager.SwitchToLayer(LayerManager.ChallengeLayer);
    }

    public void OnInputWheelInfoEnterButton(OTObject owner)
    {
    }

    public void OnInputDragger(OTObject owner)
    {
        if( IsRenderingGUI )
        {
            return;
        }

        if(Input.GetMouseButtonDown(0))
        {
            IsDragging = true;
            ClickedY = Input.mousePosition.y;
            // Both samples start equal, so a press with no movement gives a fling difference of 0.
            prevMouseY = mouseY = ClickedY;
        }

        if(Input.GetMouseButtonUp(0))
        {
            _CheckCollision();
        }
        
        if(IsDragging == true)
        {
            _UpdateDrag(Input.mousePosition.y);
        }
    }

    private void _UpdateDrag(float newMouseY)
    {   
        prevMouseY = mouseY;
        mouseY = newMouseY;

        tmpPos.x = dragger.transform.position.x;
        // Adds only the mouse movement since the last ClickedY, which is updated at the end. For
        // example, dragger y 100, ClickedY 300 and mouse 320 give y 120.
        tmpPos.y = dragger.transform.position.y + (Input.mousePosition.y - ClickedY);

        // Allows overscroll of offset past each end. With offset 100 and limitY 500, y stays
        // within [-100, 600].
        if( tmpPos.y < 0f - offset )
        {
			tmpPos.y = 0f - offset;
        }
        else if( tmpPos.y > limitY + offset) // y -> 마지막의 y 값 
        {
            tmpPos.y = limitY + offset;
        }
        
        dragger.position = tmpPos;
        
        ClickedY = newMouseY;
    }

    public static void UpdateDrag(float newMouseY)
    {
        _instance._UpdateDrag(newMouseY);
    }
    #endregion

    public static void CheckCollision()
    {
        _instance._CheckCollision();
    }
    
    #region STATIC METHODS
    public static void InitButtons()
    {
		CHALLENGE_COUNT = _instance._GetChallengeCount();
		_instance._InitializeWheels();
    }
    #endregion

    #region PRIVATE METHODS
    private void _Initialize()
    {
        _instance._beginPosition = LayerManager.ChallengeLayer.position;
        
        _instance.challengeBackButton.registerInput = true;
        _instance.challengeBackButton.onInput = OnInputChallengeBackButton;
        
        _instance.wheelInfoBackButton.onInput = OnInputWheelInfoBackButton;
        
        _instance.wheelInfoEnterButton.onInput = OnInputWheelInfoEnterButton;

        _instance.dragger.registerInput = true;
        _instance.dragger.onInput = OnInputDragger;

        defaultDraggerPos = new Vector2(0, 0);
    }

    private void _CheckCollision()
    {
        IsDragging = false;
        ClickedY = 0f;

       	// Between 0 and limitY the dragger stays where it was released; outside that range it
       	// springs back to the nearer end.
       	if( dragger.position.y < 0f)
       	{	
            StartCoroutine(_SpringEffect(0f));
       	}
        else if( dragger.position.y > limitY )
        {
            StartCoroutine(_SpringEffect(limitY));
        } 
    }    

    private IEnumerator _SpringEffect(float bound)
    {
        // A move of at least 20 pixels in the last sample flings further first, unless the dragger
        // is already past the bound in the direction of the move. For example, y -50 with bound 0
        // and diff +30 flings to -20, then tweens to 0.
        float diff = mouseY - prevMouseY;
                
        if( Mathf.Abs( diff ) >= 20f )
        {
            if( !( ( diff > 0f && Dragger.position.y > bound ) ||
                ( diff < 0f && Dragger.position.y < bound ) ) )
            {
                iTween.ValueTo(gameObject, iTween.Hash("name", "challengesSpringEffect", "from", Dragger.position.y, "to", Dragger.position.y + diff, 
					"time", 0.3f, "easetype", iTween.EaseType.easeOutCubic, "onupdate", "SpringEffectUpdate"));    
                yield return new WaitForSeconds(0.3f);
            }
        }

        // The return tween runs after any fling's 0.3 second wait and is skipped if the dragger is
        // already at the bound.
        if( Dragger.position.y != bound )
        {
            iTween.ValueTo(gameObject, iTween.Hash("name", "challengesSpringEffect", "from", Dragger.position.y, "to", bound, "time", 0.3f, "easetype", iTween.EaseType.easeOutCubic, "onupdate", "SpringEffectUpdate"));       	
        }
    }

    /// <summary>
    /// Called by iTween through the onupdate name with each tweened value; x is kept.
    /// </summary>
    private void SpringEffectUpdate(float val)
    {
        tmpPos.x = dragger.position.x;
        tmpPos.y = val;

        dragger.position = tmpPos;
    }

	/// <summary>
	/// Counts from CHALLENGE_1 and stops at the first missing level before ENDLESS. For example, if
	/// challenges 1 to 3 exist and 4 does not, the count is 3.
	/// </summary>
	private int _GetChallengeCount()
	{
		int count = 0;
		for( int i = (int)Utils.LEVEL.CHALLENGE_1; i < (int)Utils.LEVEL.ENDLESS; i++)
		{
			if(LevelManager.HasLevel((Utils.LEVEL)i))
			{
				count++;
			}
			else
			{
				break;
			}
		}
		return count;
	}
	
	private void _InitializeWheels()
	{
		Vector3 tempV3 = new Vector3();
		Vector2 tempV2 = new Vector2();
		
		bool demo = PlayerStatInfo.IsDemo;

		for( int i=0; i<CHALLENGE_COUNT; i++ )
		{
			GameObject button = (GameObject)Instantiate(buttonPrefab);
			button.transform.parent = dragger.transform;
			
			// Column is i % COLUMNS and row is i / COLUMNS. For i 5 with 4 columns, x is 0.25 -
			// 0.5 = -0.25, and element.position becomes (2150, 95).
			tempV3.x = (i%COLUMNS*1.0f/COLUMNS) - 0.5f;
			tempV3.y = i/COLUMNS*0.03f*1.1f;
			tempV3.z = button.transform.position.z;
			button.transform.position = tempV3;
			
			WheelElement element = button.GetComponent<WheelElement>();

			tempV2.x = 1996 + (i%COLUMNS)*154;
			tempV2.y = 263 - (i/COLUMNS*168);

			element.position = tempV2; 
			element.number = i + 1;
			element.depth = -10;
			
			if( demo )
			{
				// In demo mode only numbers 2, 6, 7 and 11 are playable; every other button gets
				// the demo look.
				if( element.number == 2 || element.number == 6 || element.number == 7 || element.number == 11 )
				{
					// completed is indexed by the zero-based challenge index i.
					if( PlayerStatInfo.ChallengeLevelInfo.completed[i] == false )
					{
						element.Unlock(i + 1);
					}
					else
					{
						element.SetToPassed();
					}
				}
				else
				{
					element.SetToDemo();
				}
			}
			else
			{
				if (PlayerStatInfo.ChallengeLevelInfo.completed[i] == false)
				{
					element.Unlock(i + 1);
				}
				else
				{
					element.SetToPassed();
				}
			}

			TextMesh text = Func.FindChild(button, "text").GetComponent<TextMesh>();        
			text.text = (i + 1).ToString();
			text.renderer.material.color = textCol;


			LevelInfo info = LevelManager.GetLevelInfo(Utils.LEVEL.CHALLENGE_1 + i);
			element.wheelText = info.goalText;   
			
			buttons[i] = button;
			// Buttons start inactive.
			button.gameObject.SetActiveRecursively(false);
		}
	}
	
	public  void UpdateImagePositions()
	{
		// Stays set if the layout below bails out, so Update calls this method again.
		_isUpdatePositionRequest = true;
	
		Vector3 tempV3 = new Vector3();
		Vector2 tempV2 = new Vector2();
		limitY = 0f;
		
		// Layout waits until the dragger has at least CHALLENGE_COUNT children.
		int childCount = Dragger.transform.GetChildCount();

		if (childCount < CHALLENGE_COUNT)
        {
			_isUpdatedPosition = false;
			return;
		}

		bool demo = PlayerStatInfo.IsDemo;
		
		_isUpdatedPosition = true;
		_isUpdatePositionRequest = false;

		for( int i=0; i<CHALLENGE_COUNT; i++ )
		{
			Transform child = Dragger.transform.GetChild(i);

			tempV3.x = (i%COLUMNS*1.0f/COLUMNS) - 0.5f;
			tempV3.y = i/COLUMNS*0.03f*1.1f;
			tempV3.z = child.transform.position.z;
			child.position = tempV3;
			
			// Spacing scales with the world width. For width 1000 the gap is 230, and i 5 lands at
			// x 230 - 350 = -120, y 299 - 230 = 69.
			float screenWidth = OT.view.worldRect.width;
			float gap = 0.23f*screenWidth;
						
			WheelElement element = child.GetComponent<WheelElement>();
			
			tempV2.x = i%COLUMNS*gap - 0.35f*screenWidth;
			tempV2.y = 1.3f*gap - i/COLUMNS*gap;

			element.position = tempV2; 
			
			if( demo )
			{
				if( element.number == 2 || element.number == 6 || element.number == 7 || element.number == 11 )
				{
					if( PlayerStatInfo.ChallengeLevelInfo.completed[i] == false )
					{
						element.Unlock(i + 1);
					}
					else
					{
						element.SetToPassed();
					}
				}
				else
				{
					element.SetToDemo();
				}
			}
			else
			{
				if (PlayerStatInfo.ChallengeLevelInfo.completed[i] == false)
				{
					element.Unlock(i + 1);
				}
				else
				{
					element.SetToPassed();
				}
			}
			
			// (childCount - 1) / COLUMNS is the last row index, so limitY ends as the negated y of
			// the last element before the last row. For 10 children in 4 columns, that is i 7.
			if( (i/COLUMNS ) < (Dragger.transform.childCount - 1)/COLUMNS)
			{
				limitY = - element.position.y;
			}

			LevelInfo info = LevelManager.GetLevelInfo(Utils.LEVEL.CHALLENGE_1 + i);

			element.wheelText = info.goalText;
		}
	}

	public static void UpdateImages()
	{
		_instance.UpdateImagePositions();
	}

    #endregion
}
