/*
 * Runs in-level gameplay as one shared FSM state. Enter reads the current level's end settings and
 * picks one win check and one lose check from two delegate tables, indexed by the level's end-type
 * enums. Execute runs the win check every frame. A win check returns true while play goes on, and
 * when its goal is not met it defers to the lose check, so one call covers both. While play
 * continues, Execute advances a level clock, switches to the level's next parameter set on
 * schedule and spawns weighted-random elements above the top of the screen. Active pause or
 * tutorial substates take over Execute entirely.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class FlowChallenge: FSMState<GameManager>
{
	/// <summary>
	/// Built once and shared through Instance, so every field below persists between levels and is
	/// cleared only by _ResetData and _Reset.
	/// </summary>
	private static readonly FlowChallenge instance = new FlowChallenge();
	
	/// <summary>
	/// Win goal for ClumpingElement, copied from the level's elementCount in _Reset.
	/// </summary>
	private int _countToEnd;
	public int countToEnd { get { return _countToEnd; } set { _countToEnd = value; } }
	
	private int _actualCount;
	public int actualCount { get { return _actualCount; } set { _actualCount = value; } }
	
	/// <summary>
	/// Number of destroyed elements that loses a level with the Normal bad end, loaded from the
	/// level's destroyCount in _Reset.
	/// </summary>
	private int _destroyCount;
	public int destroyCount { get { return _destroyCount; } set { _destroyCount = value; } }
	
	private LevelInfo actualLevelInfo;
	
	/// <summary>
	/// Sum of the counts of all level element entries; _CreateElement draws a random number below
	/// it to pick an entry with weight equal to its count.
	/// </summary>
	private int sumOfLevelCount;
	
	/// <summary>
	/// levelTime counts seconds of unpaused play since _Reset. nextParamsChange holds the start
	/// time of the level's next parameter set: 0 when there is none and -1 after the last one. Only
	/// a positive value triggers a switch.
	/// </summary>
	private float levelTime;
	private float nextParamsChange;
	
	/// <summary>
	/// Seconds since the last spawn attempt, compared with the level's CreateObjectSpeed in
	/// Execute.
	/// </summary>
	private float starTime;
	
	/// <summary>
	/// _startDestroyAnim asks Execute to clear the board once, _endGameplay keeps a later win or
	/// loss from re-arming it, and _isGoodComplete selects the delayed clear used after a win.
	/// </summary>
	private bool _startDestroyAnim;
	private bool _endGameplay;
	private bool _isGoodComplete;
	
	/// <summary>
	/// Set from outside to halt spawning while the end checks keep running.
	/// </summary>
	private bool _stopCreate;
	public bool StopCreate { get { return _stopCreate; } set { _stopCreate = value; } }
	
	private PauseFlowState 		_pauseState 	= PauseFlowState.Instance;
	private TutorialFlowState 	_tutorialState 	= TutorialFlowState.Instance;
	
	/// <summary>
	/// While either flag is set, Execute hands the frame to that substate and skips end checks and
	/// spawning; the tutorial takes priority over pause.
	/// </summary>
	private bool                _isPause;
	private bool                _isTutorial;
	
	/// <summary>
	/// Restarts the current stage without going back through Enter. The end-type delegates chosen in
	/// Enter are kept, the goal and limit values are read again from the level, and counters, flags
	/// and the score are cleared.
	/// </summary>
	public void Reset(bool refreshCache)
	{
		_ResetData(refreshCache);
		_Reset(refreshCache);	
		// _ResetData put these back to defaults (20 seconds, 20, 100 and 0) and _Reset does not
		// reload them, so they are read again here; the good-end value and single value stay as
		// Enter loaded them.
		_surviveTime = actualLevelInfo.endLevelState.surviveTime;
		_nightmareEndCount = actualLevelInfo.endLevelState.nightmareEndCount;
		_manaEndCount = actualLevelInfo.endLevelState.manaEndCount;
		_badEndValue = actualLevelInfo.endLevelState.badEndLevelValue;
		PlayerStatInfo.Score = 0;
	}
	
	public void Pause()
	{
		// Execute and OnGUI read this flag, so the pause substate receives their calls until Play
		// clears it.
		_isPause = true;
		_pauseState.Enter();
	}
	
	public void Play()
	{
		_pauseState.Exit();
		_isPause = false;
	}
	
	public bool StartTutorial(int tutId)
	{
		// A second tutorial is refused while one runs, and the caller learns this from the false
		// result; EndTutorial must run before another can start.
		if(_isTutorial)
		{
			return false;
		}
		
		_isTutorial = true;
		_tutorialState.SetTutorial(tutId);
		_tutorialState.Enter();
		return true;
	}
	
	public void EndTutorial()
	{
		_tutorialState.Exit();
		_isTutorial = false;
	}
	
	public bool IsPause
	{
		get 
		{
			return _isPause;
		}
		
		set 
		{
			 _isPause = value;
		}
	}
	
	public bool IsTutorial
	{
		get 
		{
			return _isTutorial;
		}
		
		set 
		{
			_isTutorial = value;
		}
	}
	
	public bool IsNightmareProtector
	{
		get 
		{
			return _isNightmareProtector;
		}
		
		set 
		{
			_isNightmareProtector = value;
		}
	}
	
	private bool _isNightmareProtector;
	
	private bool _isDandylion;
	
	private OTObject tempPosObject;
	
	public override void Enter(GameManager gManager)
	{	
		// This darkening is undone by the white tint set in Exit.
		GameManager.DarkenBackground();
		
		LineManager.instance.BlastEmiter.renderer.enabled = true;
		// A new ActionTimer object is spawned on each Enter and given the manager it works with.
		GameObject actionTimer = GameObject.Instantiate(AssetsManager.ActionTime, gManager.transform.position, Quaternion.identity) as GameObject;
		actionTimer.GetComponent<ActionTimer>().gManager = gManager;
		
		// Clears counters, defaults and the element cache first; this also nulls actualLevelInfo,
		// which is reloaded on the next line.
		_ResetData(true);
		
		actualLevelInfo = LevelManager.GetLevelInfo(LevelManager.actualLevel);
		_goodEndType = actualLevelInfo.endLevelState.endLevelType;	
		_badEndType = actualLevelInfo.endLevelState.badEndLevelType;
		_surviveTime = actualLevelInfo.endLevelState.surviveTime;
		_nightmareEndCount = actualLevelInfo.endLevelState.nightmareEndCount;
		_manaEndCount = actualLevelInfo.endLevelState.manaEndCount;
		
		gManager.GameType = _goodEndType;
		// The enum values index the delegate tables filled in the constructor, so every end type a
		// level uses must have a slot there.
		_actualGoodFunction = _goodEndingFunctionDelegates[(int)_goodEndType];
		_actualBadFunction = _badEndingFunctionDelegates[(int)_badEndType];
		_badEndValue = actualLevelInfo.endLevelState.badEndLevelValue;
		_goodEndValue = actualLevelInfo.endLevelState.goodEndLevelValue;
		_goodEndValueSingle = actualLevelInfo.endLevelState.goodEndLevelValueSingle;	
		_goodEndCurrentValue = 0;
		// Passing true requests a fresh element cache, which is built on the first Execute frame
		// rather than here.
		_Reset(true);
	}
	
	public override void OnGUI(GameManager gManager)
	{
		if(_isPause)
		{
			_pauseState.OnGUI(gManager);
		}
	}
	
	/// <summary>
	/// Set by _Reset when the element cache must be rebuilt from elemInfoCopy; the next Execute
	/// consumes it.
	/// </summary>
	private bool shouldCreateCache;
	
	public override void Execute(GameManager gManager)
	{	
		// Runs before the tutorial and pause checks, so the cache is built even when the level
		// starts paused or in a tutorial.
		if(shouldCreateCache)
		{
			ElementCache.CreateLevelCache(elemInfoCopy, GameManager.CacheSize);
			shouldCreateCache = false;
		}
		
		if(_isTutorial)
		{
			_tutorialState.Execute();
			return;
		}
		
		if(_isPause)
		{
			_pauseState.Execute();
			return;
		}

		// The win check returns false once the level has ended either way. The board is then
		// cleared once: 1.5 seconds later after a win, at once after a loss.
		if(!_actualGoodFunction(gManager))
		{
			if(_startDestroyAnim)
			{
				if(_isGoodComplete)
				{
					GameManager.DestroyAllElementsOnTime(1.5f);
				} else {
					GameManager.DestroyAllElements();
				}
				_startDestroyAnim = false;
			}
		} else {	
			levelTime += Time.deltaTime;
			
			// Example: if the next parameters start at 30 seconds, the switch happens on the first
			// frame where levelTime reaches 30. The following set's start time, or -1 if none,
			// then becomes the threshold.
			if(nextParamsChange > 0 && levelTime >= nextParamsChange)
			{
				UseNextParams();
				
				if(actualLevelInfo.HasNextParams)
				{
					nextParamsChange = actualLevelInfo.NextParams.startTime;
				} else {
					nextParamsChange = -1;
				}
			}
			
			// Leftover time past the interval is dropped. With CreateObjectSpeed 0.8, an element
			// is attempted on the first frame after 0.8 s and the count restarts from zero. While
			// StopCreate is set the timer keeps growing, so the first attempt after it clears
			// happens at once.
			starTime += Time.deltaTime;
			if(starTime > actualLevelInfo.CreateObjectSpeed && !_stopCreate)
			{
				_CreateElement();
				
				starTime = 0.0f;
			}
		}
	}
	
	public override void Exit(GameManager gManager)
	{
		// Undoes the darkening applied in Enter and _Reset.
		GameManager.GetBackground().tintColor = Color.white;
		
		GUIManager.RestartPowerUp();
	}
	
	/// <summary>
	/// Elements already on screen get the new move speed, but only the enabled ones; the new size
	/// applies only to elements spawned afterwards.
	/// </summary>
	public void UseNextParams()
	{
		actualLevelInfo.UseNextParams();
		_elementSize = actualLevelInfo.ElementSize;
		
		Object[] elements = Object.FindSceneObjectsOfType(typeof(FreeElement));
		for(int i = 0; i < elements.Length; i++)
		{
			FreeElement element = (FreeElement)elements[i];
			if(element.enabled)
			{
				element.SetSpeed(actualLevelInfo.ElementMoveSpeed);
			}	
		}
	}
	
	
	public void AddNightmare()
	{
		// Progress for the ElementSurvival goal, drawn on the blue bar against _nightmareEndCount.
		_nightmareCCount++;
		
		GUIManager.SetBlueBarSize(_nightmareEndCount, _nightmareCCount);
	}
	
	public void AddMana(int mana)
	{
		// Progress for the ManaStore goal; it is checked on the next Execute frame.
		_manaCurrentCount += mana;
		GUIManager.SetBlueBarSize(_manaEndCount, _manaCurrentCount);
	}
	
	public void SetSingleMoveMana(int mana)
	{
		// Unlike AddMana, this replaces the amount rather than adding to it. It is checked at once
		// through ManaSingleMove, which can complete the level inside this call.
		_singleMoveMana = mana;
		ManaSingleMove(GameManager.instance);
	}
	
	/// <summary>
	/// Returns every per-level value to its default and nulls actualLevelInfo, so _Reset, which
	/// reloads the level, must follow; true also empties the element cache.
	/// </summary>
	private void _ResetData(bool clearCache)
	{
		_countToEnd = 0;
		_actualCount = 0;
		_destroyCount = 0;
		
		_endGameplay = false;
		_startDestroyAnim = false;
		_isGoodComplete = false;
		
		_isEndAnimation = false;
		
		_isNightmareProtector = false;
		
		_isDandylion = false;
		
		actualLevelInfo = null;
		
		sumOfLevelCount = 0;
		
		starTime = 0.0f;
		
		_currentTimeEndType = 0.0f;
		_currentTimeBadEnd = 0.0f;
		
		_goodEndType = EndType.ClumpingElement;
		_surviveTime = 20.0f;
		
		_badEndType = BadEndType.Normal;
		_badEndValue = 0.0f;
		
		_lastMoveCount = 0;
		_lastElemCount = 0;
		_lastDestroyCount = 0;
		
		_singleMoveMana = 0;
		_goodEndCurrentValue = 0;
		
		_nightmareCCount = 0;
		_nightmareEndCount = 20;
		
		_manaCurrentCount = 0;
		_manaEndCount = 100;
		
		levelTime = 0.0f;
		
		if(clearCache)
		{
			ElementCache.ClearCache();
		}
	}
	
	/// <summary>
	/// Reloads the current level and prepares the board: it copies the element list with RANDOM
	/// entries resolved, loads the goals and parameter schedule, and empties both bars. _ResetData
	/// must run just before, because sumOfLevelCount is only added to here.
	/// </summary>
	private void _Reset(bool createCache)
	{
		GameManager.instance.ClearData();
		
		GUIManager.ShowHUD();
		
		MenuManager.PauseButtonActive(true);
		
		LineManager.IsPaused = false;
		
		actualLevelInfo = LevelManager.GetLevelInfo(LevelManager.actualLevel);
		
		// Minigame or challenge slots are prepared only when a fresh cache is requested, as Enter
		// does.
		if(LevelManager.isMiniGame||LevelManager.isChallenge)
		{
			if(createCache)
			{
				GUIManager.PrepareSlotsForMinigame();
			}
		}
		
		bool hasRandomElement = false;
		
		elemInfoCopy.Clear();
		List<Utils.FREE_ELEMENT_TYPE> tempList = new List<Utils.FREE_ELEMENT_TYPE>();
		for(int i = 0; i < actualLevelInfo.elementList.Count; i++)
		{
			Utils.FREE_ELEMENT_TYPE elemType = actualLevelInfo.elementList[i].elementType;
			// Each RANDOM entry becomes a concrete type; the helper receives the types already
			// drawn for earlier RANDOM entries in this list.
			if(elemType == Utils.FREE_ELEMENT_TYPE.RANDOM)
			{
				hasRandomElement = true;
				elemType = Utils.RandomElementType(tempList);
				tempList.Add(elemType);
			}
			
			elemInfoCopy.Add(new ElementInfoOnLevel(elemType, actualLevelInfo.elementList[i].count));
			
			if(elemType == Utils.FREE_ELEMENT_TYPE.DANDELION)
			{
				_isDandylion = true;
			}
		}
		
		GameManager.DarkenBackground();
		
		
		// RANDOM entries may resolve to different types than the existing cache holds, so they
		// force a rebuild even when createCache is false.
		if(createCache || hasRandomElement)
		{
			shouldCreateCache = true;
		}
		
		levelTime = 0;
		
		if(actualLevelInfo != null)
		{
			actualLevelInfo.ResetParams();
		}
		
		// 0 leaves the schedule idle, because Execute only switches on a positive threshold.
		nextParamsChange = 0;
		if(actualLevelInfo.HasNextParams)
		{
			nextParamsChange = actualLevelInfo.NextParams.startTime;
		}
		
		_countToEnd = actualLevelInfo.endLevelState.elementCount;
		_destroyCount = actualLevelInfo.endLevelState.destroyCount;
		
		_elementSize = actualLevelInfo.ElementSize;
		
		// The level list and the copied list hold the same counts entry by entry, so this sum is
		// the total weight used by _CreateElement.
		for(int i = 0; i < actualLevelInfo.elementList.Count; i++)
		{
			sumOfLevelCount += actualLevelInfo.elementList[i].count;
		}
		
		GameManager.instance.endType = actualLevelInfo.endLevelState.elementType;
		
		_endGameplay = false;
		_startDestroyAnim = false;
		
		// Both bars start empty: current value 0 out of 30.
		GUIManager.SetRedBarSizeInstant(30, 0);
	
		GUIManager.SetBlueBarSizeInstant(30, 0);
		
		// The scene must contain an object named helperText with a TextMesh; it is hidden at the
		// start of each run.
		GameObject helperText = GameObject.Find("helperText");
			
		helperText.GetComponent<TextMesh>().renderer.enabled = false;
		
		// These flags are cleared without calling Exit on the pause or tutorial substate.
		_isPause = false;
		_isTutorial = false;
	}
	private List<ElementInfoOnLevel> elemInfoCopy = new List<ElementInfoOnLevel>();
	
	private void _CreateElement()
	{
		FreeElement newElement = null;
		
		// The loop walks entries from the last one backward, lowering count by each entry's
		// weight, and picks the first entry whose lower bound is at or below the draw. Example:
		// counts 3, 5, 2 give sum 10. A draw of 7 passes the last entry (bound 8) and picks the
		// middle one (bound 3). So draws 3 to 7 select the middle entry, 0 to 2 the first and 8 to
		// 9 the last.
		int randElement = (int)UnityEngine.Random.Range(0.0f, (float)sumOfLevelCount);
		
		int count = sumOfLevelCount;
		for(int i = 0; i < elemInfoCopy.Count; i++)
		{
			count -= elemInfoCopy[elemInfoCopy.Count-1  - i].count;
			
			if(randElement >= count)
			{
				// Picking an END entry spawns nothing this time, though Execute still restarts the
				// spawn timer.
				if(elemInfoCopy[elemInfoCopy.Count-1  - i].elementType != Utils.FREE_ELEMENT_TYPE.END)
				{
					// With the protector active, a NIGHTMARE pick is replaced by the first
					// non-NIGHTMARE entry in list order.
					if(_isNightmareProtector && elemInfoCopy[elemInfoCopy.Count-1  - i].elementType == Utils.FREE_ELEMENT_TYPE.NIGHTMARE)
					{
						for(int j = 0; j < elemInfoCopy.Count; j++)
						{
							if(elemInfoCopy[j].elementType != Utils.FREE_ELEMENT_TYPE.NIGHTMARE)
							{
								newElement = ElementCache.GetElement(elemInfoCopy[j].elementType);
								break;
							}
						}
					} else {
						newElement = ElementCache.GetElement(elemInfoCopy[elemInfoCopy.Count-1  - i].elementType);
					}
				} else {
					return;
				}
				break;
			}
		}

		// Nightmares are drawn 25% larger; for example, an element size of 64 gives 80.
		if(newElement.GetElementType() == Utils.FREE_ELEMENT_TYPE.NIGHTMARE)
		{
			newElement.SetSize(_elementSize * 1.25f, _elementSize * 1.25f);
		} else {
			newElement.SetSize(_elementSize, _elementSize);
		}
		
		
		int elementCount = GameManager.GetListElement().Count;
		
		// Positions are centred on the screen middle. x is random but keeps the element fully
		// inside the screen width, and y puts its lower edge on the top edge of the screen.
		// Example: width 800, height 600 and size 64 give x from -368 to 368 and y at 332.
		newElement.position = new Vector2(Screen.width / 2 * -1 + newElement.size.x / 2.0f + UnityEngine.Random.value * (Screen.width - newElement.size.x),Screen.height/2 + newElement.size.y/2.0f);
		
		if(elementCount > 1)
		{
			// The second-to-last list entry is checked for overlap. On overlap, the new element
			// goes to the screen edge opposite that entry: left if the entry lies right of centre,
			// right otherwise.
			FreeElement temp = GameManager.GetListElement()[elementCount-2];
			
			
			if(_IsCollision(temp, newElement))
			{	
				if(temp.position.x > 0)
				{
					newElement.position = new Vector2(Screen.width / 2 * -1 + newElement.size.x / 2.0f,Screen.height/2 + newElement.size.y/2.0f);
				} else {
					newElement.position = new Vector2(Screen.width/2 - newElement.size.x/2.0f,Screen.height/2 + newElement.size.y/2.0f);
				}
			}
		
		}
		
		newElement.SetSpeed(actualLevelInfo.ElementMoveSpeed);
		// The spin is pushed away from zero so its magnitude is at least 0.5: 0.2 becomes 0.5,
		// -0.3 becomes -0.5, and 0.8 stays.
		newElement.rotationSpeed = UnityEngine.Random.Range(-1.0f, 1.0f);
		if(newElement.rotationSpeed < 0)
		{
			newElement.rotationSpeed = Mathf.Min(newElement.rotationSpeed, -0.5f);
		} else {
			newElement.rotationSpeed = Mathf.Max(newElement.rotationSpeed, 0.5f);
		}
	}
	
	/// <summary>
	/// Axis-aligned box overlap using centre positions and full sizes; boxes that only touch at an
	/// edge count as colliding.
	/// </summary>
	private bool _IsCollision(OTObject obj1, OTObject obj2)
	{
		float minX1 = obj1.position.x - obj1.size.x/2.0f;
		
		float maxX1 = obj1.position.x + obj1.size.x/2.0f;
		
		float maxY1 = obj1.position.y + obj1.size.y/2.0f;

		float minY1 = obj1.position.y - obj1.size.y/2.0f;
		
		float minX2 = obj2.position.x - obj2.size.x/2.0f;
		
		float maxX2 = obj2.position.x + obj2.size.x/2.0f;
		
		float maxY2 = obj2.position.y + obj2.size.y/2.0f;

		float minY2 = obj2.position.y - obj2.size.y/2.0f;
		
		return minX1 <= maxX2 && maxX1 >= minX2 && maxY1 >= minY2 && minY1 <= maxY2;
	}
	#region --EndType----
	/// <summary>
	/// Each end check returns true while play continues and false once the level has ended, won or
	/// lost.
	/// </summary>
	private delegate bool FunctionDelegate(GameManager gManager);
	
	private FunctionDelegate[] _badEndingFunctionDelegates;
	
	private FunctionDelegate[] _goodEndingFunctionDelegates;
	
	private FunctionDelegate _actualGoodFunction;
	
	private FunctionDelegate _actualBadFunction;
	
	/// <summary>
	/// Only ClumpingElement starts this timer; while it runs, _GoodCompleteLevel waits even if the
	/// board is already empty.
	/// </summary>
	private bool _isEndAnimation;
	private float _endAnimationTime;
	
	private float _elementSize;
	
	private BadEndType 	_badEndType 	= BadEndType.Normal;
	private float			_badEndValue 	= 0;
	
	private float			_goodEndValue 	= 0;
	private float			_goodEndCurrentValue = 0;
	private float			_goodEndValueSingle = 0;
	
	private EndType			_goodEndType 	= EndType.ClumpingElement;
	private float					_surviveTime 	= 20;
	
	/// <summary>
	/// Seconds counted by TimeSurvive and TimeLimit respectively.
	/// </summary>
	private float _currentTimeEndType = 0.0f;
	private float _currentTimeBadEnd = 0.0f;
	
	/// <summary>
	/// Shared by TimeSurvive and TimeLimit to refresh their bar about once per second rather than
	/// every frame; MoveLimit also clears it.
	/// </summary>
	private float _lastTime;
	private float _deltaTime;
	
	private int   _nightmareCCount = 0;
	private int   _nightmareEndCount = 20;
	
	private int _manaCurrentCount = 0;
	private int _manaEndCount = 100;
	
	#region -----EndGame-----
	/// <summary>
	/// Always reports that play continues and never defers to the bad-end check, so this type never
	/// ends a level by itself.
	/// </summary>
	private bool TapElement(GameManager gManager)
	{
		return true;
	}
	
	private int _lastMoveCount = 0;
	private int _lastElemCount = 0;
	private int _lastDestroyCount = 0;
	
	/// <summary>
	/// The blue bar is redrawn only when the clumped count changes. Once the count reaches the
	/// goal, a 3 second end timer starts. On the frame it passes 3 seconds the timer stops, letting
	/// _GoodCompleteLevel move on if no active elements remain; if some do, the next frame starts
	/// the timer again.
	/// </summary>
	private bool ClumpingElement(GameManager gManager)
	{	
		if(gManager.actualCount != _lastElemCount)
		{			
			GUIManager.SetBlueBarSize(_countToEnd, gManager.actualCount);
		
			_lastElemCount = gManager.actualCount;
		}
		
		if(gManager.actualCount >= _countToEnd)
		{
			if(!_isEndAnimation)
			{
				_isEndAnimation = true;
				_endAnimationTime = 0;
			} else {
				_endAnimationTime += Time.deltaTime;
				
				if(_endAnimationTime > 3)
				{
					_isEndAnimation = false;
				}
			}
			
			_GoodCompleteLevel(gManager);

			return false;
		} else {
			return _actualBadFunction(gManager);
		}
	}
	
	/// <summary>
	/// Example: with 20 seconds to survive, the bar steps through whole seconds out of 20. When the
	/// clock passes 20 it is clamped to exactly 20 so the final bar shows full, and the win is then
	/// processed on every following frame.
	/// </summary>
	private bool TimeSurvive(GameManager gManager)
	{
		if(_currentTimeEndType < _surviveTime)
		{	
			_deltaTime = Time.deltaTime;
			_currentTimeEndType += _deltaTime;
			
			_lastTime += _deltaTime;
			if(_lastTime > 1)
			{
				GUIManager.SetBlueBarSize((int)_surviveTime, (int)_currentTimeEndType);
			
				_lastTime = 0;	
			}
		} else {
			if(_surviveTime != _currentTimeEndType)
			{
				_currentTimeEndType = _surviveTime;
				GUIManager.SetBlueBarSize((int)_surviveTime, (int)_currentTimeEndType);
			}
			
			_GoodCompleteLevel(gManager);
			return false;
		}
		
		return _actualBadFunction(gManager);
	}
	
	/// <summary>
	/// Wins once AddNightmare has been called as many times as the level's nightmareEndCount.
	/// </summary>
	private bool ElementSurvival(GameManager gManager)
	{
		if(_nightmareCCount >= _nightmareEndCount)
		{
			_GoodCompleteLevel(gManager);
			return false;
		}
		
		return _actualBadFunction(gManager);
	}
	
	/// <summary>
	/// Same pattern as ElementSurvival, fed by AddMana.
	/// </summary>
	private bool ManaStore(GameManager gManager)
	{
		if(_manaCurrentCount >= _manaEndCount)
		{
			_GoodCompleteLevel(gManager);
			return false;
		}
		
		return _actualBadFunction(gManager);
	}
	
	private bool Infinite(GameManager gManager)
	{
		return _actualBadFunction(gManager);
	}
	
	/// <summary>
	/// Each time the manager's combo reaches the single value, the combo is zeroed and one unit of
	/// progress counts. Example: a single value of 5 and a goal of 3 need three combos of 5. On the
	/// winning unit the bar is set instantly instead of animated.
	/// </summary>
	private bool Combo(GameManager gManager)
	{
		bool changed = false;
		if(gManager.combo >= _goodEndValueSingle)
		{
			gManager.combo = 0;
			_goodEndCurrentValue++;
			changed = true;
		}
		
		if(_goodEndCurrentValue >= _goodEndValue)
		{
			changed = false;
			GUIManager.SetBlueBarSizeInstant((int)_goodEndValue, (int)_goodEndCurrentValue);
			_GoodCompleteLevel(gManager);
			return false;
		} else if(changed) {
			GUIManager.SetBlueBarSize((int)_goodEndValue, (int)_goodEndCurrentValue);
		}
		
		return _actualBadFunction(gManager);
	}
	
	private int _singleMoveMana = 0;
	
	/// <summary>
	/// Works like Combo, counting mana values passed to SetSingleMoveMana; a value below the single
	/// threshold is kept until replaced.
	/// </summary>
	private bool ManaSingleMove(GameManager gManager)
	{
		bool changed = false;
		if(_singleMoveMana >= _goodEndValueSingle)
		{
			_singleMoveMana = 0;
			_goodEndCurrentValue++;
			changed = true;
		}
		
		if(_goodEndCurrentValue >= _goodEndValue)
		{
			changed = false;
			GUIManager.SetBlueBarSizeInstant((int)_goodEndValue, (int)_goodEndCurrentValue);
			_GoodCompleteLevel(gManager);
			return false;
		} else if(changed) {
			GUIManager.SetBlueBarSize((int)_goodEndValue, (int)_goodEndCurrentValue);
		}
		
		return _actualBadFunction(gManager);
	}
	#endregion
	#region -----GoodEnd-----
	/// <summary>
	/// The first call latches the end flags so Execute clears the board after 1.5 seconds; later
	/// calls only wait until no element is active and no end timer runs. Then lines are removed and
	/// the state changes. It goes to the new-element screen if the level has one, to the restart
	/// screen marked as a win for challenges, or otherwise to the menu after advancing the level.
	/// </summary>
	private void _GoodCompleteLevel(GameManager gManager)
	{
		if(!_startDestroyAnim && !_endGameplay)
		{
			_startDestroyAnim = true;
			_endGameplay = true;
			_isGoodComplete = true;
		}
		
		if(GameManager.GetListElement().Count == 0 || GameManager.GetActiveElementCount() == 0)
		{
			if(_isEndAnimation)
			{
				return;
			}
			
			LineManager.DestroyImmediatelyAllLine(true);
			
			if(actualLevelInfo.isNewElement)
			{
				OT.view.zoom = 0.0f;
				OT.view.position = Vector2.zero;
				gManager.ChangeState(Flow5NewElement.Instance);
			 } else {
				
				actualLevelInfo.isLevelComplete = true;
				
					if(LevelManager.isChallenge)
					{	
						OT.view.zoom = 0.0f;
						OT.view.position = Vector2.zero;
						FlowGameOverRestart.badComplete = false;
						// Challenge slots are indexed from CHALLENGE_1: that level gives 0 and the
						// enum value after it gives 1.
						int challengeState = ((int)LevelManager.actualLevel - (int)Utils.LEVEL.CHALLENGE_1);
						
						PlayerStatInfo.ChallengeLevelInfo.completed[challengeState] = true;
						gManager.ChangeState(FlowGameOverRestart.Instance);
						return;
					}
					
					LevelManager.NextLevel();

					// Advancing past the last level resets the whole game before returning to the
					// menu.
					if(LevelManager.actualLevel == Utils.LEVEL.END_LEVEL)
					{
						Utils.ResetGame();
					}
					
					OT.view.zoom = 0.0f;
					OT.view.position = Vector2.zero;
					gManager.ChangeState(Menu.Instance);
				}
		}
	}
	
	
	#endregion
	#region -----BadEnd------
	/// <summary>
	/// Loses once the manager's destroy count reaches _destroyCount; without _isGoodComplete,
	/// Execute clears the board at once. The switch to the restart screen waits until the GUI stops
	/// animating, so this branch repeats every frame until then. Below the limit, the red bar and
	/// red bloom update only when the count changes.
	/// </summary>
	private bool _BadCompleteLevelWithRestart(GameManager gManager)
	{
		Debug.Log("NEIN");
		if(gManager.actualDestroyCount >= _destroyCount)
		{
			if(!_startDestroyAnim && !_endGameplay)
			{
				_startDestroyAnim = true;
				_endGameplay = true;
			}
			
			FlowGameOverRestart.badComplete = true;
			
			if(!GUIManager.IsAnimating)
			{
				gManager.ChangeState(FlowGameOverRestart.Instance);
			}
			
			return false;
		} else {
			if(gManager.actualDestroyCount != _lastDestroyCount)
			{
				GameManager.SetRedBloom();
				GUIManager.SetRedBarSize(_destroyCount, gManager.actualDestroyCount);
				_lastDestroyCount = gManager.actualDestroyCount;
			}
		}
		
		return true;
	}
	
	
	
	/// <summary>
	/// Same pattern as the destroy limit, with the red bar showing elapsed seconds out of
	/// _badEndValue, refreshed about once per second.
	/// </summary>
	private bool TimeLimit(GameManager gManager)
	{
		if(_currentTimeBadEnd < _badEndValue)
		{	
			_deltaTime = Time.deltaTime;
			_currentTimeBadEnd += _deltaTime;
			
			_lastTime += _deltaTime;
			if(_lastTime > 1.0f)
			{
				GUIManager.SetRedBarSize((int)_badEndValue, (int)_currentTimeBadEnd);
			
				_lastTime = 0;	
			}
		} else {
			if(!_startDestroyAnim && !_endGameplay)
			{
				_startDestroyAnim = true;
				_endGameplay = true;
			}
			
			FlowGameOverRestart.badComplete = true;
			
			if(!GUIManager.IsAnimating)
			{
				gManager.ChangeState(FlowGameOverRestart.Instance);
			}
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Loses once the manager's move count reaches _badEndValue; for example, a limit of 15 ends
	/// the level on the fifteenth move.
	/// </summary>
	private bool MoveLimit(GameManager gManager)
	{
		if(gManager.moveCount < _badEndValue)
		{
			if(_lastMoveCount != gManager.moveCount)
			{
				GUIManager.SetRedBarSize((int)_badEndValue, gManager.moveCount);
				_lastTime = 0;
			}
			
			_lastMoveCount = gManager.moveCount;
		} else {
			if(!_startDestroyAnim && !_endGameplay)
			{
				_startDestroyAnim = true;
				_endGameplay = true;
			}
			
			FlowGameOverRestart.badComplete = true;
			
			if(!GUIManager.IsAnimating)
			{
				gManager.ChangeState(FlowGameOverRestart.Instance);
			}
			return false;
		}
		
		return true;
	}
	#endregion
	
	/// <summary>
	/// An explicit static constructor makes the instance field initialise on first use of the type
	/// rather than at a point the runtime chooses.
	/// </summary>
	static FlowChallenge()	
	{
	}
	
	/// <summary>
	/// Slots are indexed by the enums' integer values and read by Enter.
	/// </summary>
	private FlowChallenge()
	{
		//good-ending-function-delegates
		_goodEndingFunctionDelegates = new FunctionDelegate[8];
		
		_goodEndingFunctionDelegates[(int)EndType.TapElement] = new FunctionDelegate(TapElement);
		
		_goodEndingFunctionDelegates[(int)EndType.ClumpingElement] = new FunctionDelegate(ClumpingElement);
		
		_goodEndingFunctionDelegates[(int)EndType.TimeSurvive] = new FunctionDelegate(TimeSurvive);
		
		_goodEndingFunctionDelegates[(int)EndType.ElementSurvival] = new FunctionDelegate(ElementSurvival);
		
		_goodEndingFunctionDelegates[(int)EndType.ManaStore] = new FunctionDelegate(ManaStore);
		
		_goodEndingFunctionDelegates[(int)EndType.Infinite] = new FunctionDelegate(Infinite);
		
		_goodEndingFunctionDelegates[(int)EndType.Combo] = new FunctionDelegate(Combo);
		
		_goodEndingFunctionDelegates[(int)EndType.ManaSingleMove] = new FunctionDelegate(ManaSingleMove);
		
		//bad-ending-function-delegates
		_badEndingFunctionDelegates = new FunctionDelegate[3];
		
		_badEndingFunctionDelegates[(int)BadEndType.Normal] = new FunctionDelegate(_BadCompleteLevelWithRestart);
		_badEndingFunctionDelegates[(int)BadEndType.TimeLimit] = new FunctionDelegate(TimeLimit);
		_badEndingFunctionDelegates[(int)BadEndType.MoveLimit] = new FunctionDelegate(MoveLimit);
	}

	public static FlowChallenge Instance
	{
		get
		{
			return instance;
		}
	}
	#endregion
}
