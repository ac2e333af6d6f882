/*
 * Runs one gameplay level as a single shared state of the GameManager state machine. Enter loads
 * the current level's data, picks the level's end-condition function from a table indexed by
 * EndType and rebuilds the level through _ResetData then _Reset. Each Execute frame first builds
 * any pending element cache. If a tutorial, mana tutorial, pause tutorial or pause sub-state is
 * active, that sub-state alone runs the frame. Otherwise the end-condition function runs; while it
 * returns true, elements spawn on a timer, and once it returns false the completion helpers play
 * end effects and later switch to another state.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Flow 4 gameplay state
/// </summary>
public sealed class Flow4Gameplay : FSMState<GameManager> {

    #region Variables

    /// <summary>
    /// Built once by the static constructor, so every field below lives across levels and has to be
    /// put back by _ResetData and _Reset.
    /// </summary>
    private static readonly Flow4Gameplay instance;

    /// <summary>
    /// ClumpingElement target, compared with gManager.actualCount; _Reset loads it from
    /// endLevelState.elementCount.
    /// </summary>
    private int _countToEnd;
    private int _actualCount;
    /// <summary>
    /// Failure threshold compared with gManager.actualDestroyCount in both failure helpers.
    /// </summary>
    private int _destroyCount;
    /// <summary>
    /// Set once by a completion helper; Execute consumes it to run the element destroy a single
    /// time and then clears it.
    /// </summary>
    private bool _startDestroyAnim;
    /// <summary>
    /// Guards the one-time end effects (sound, pause button, power-up restart) so they fire on the
    /// first ending frame only.
    /// </summary>
    private bool _endGameplay;
    /// <summary>
    /// Chooses between the timed destroy after a win and the immediate destroy after a loss in
    /// Execute.
    /// </summary>
    private bool _isGoodComplete;
    private bool _stopCreate;
    private bool _isPause;
    private bool _isTutorial;
    private bool _isManaTutorial;
    private bool _isPauseTutorial;
    private bool _isManaTutorialEnded;
    private bool _isPauseTutorialEnded;
    /// <summary>
    /// Starts true so that in challenge mode, where the completion animation block is skipped,
    /// _GoodCompleteLevel can move on to the level transition at once.
    /// </summary>
    private bool _isAnimationCompleteEnded = true;
    /// <summary>
    /// Deferred request set by _Reset; the next Execute builds the cache from elemInfoCopy and
    /// clears it.
    /// </summary>
    private bool shouldCreateCache = false;
    private bool _isNightmareProtector;
    /// <summary>
    /// Makes the completion screen set up only on the first winning frame.
    /// </summary>
    private bool _isInicializedCompleteField;

    // level info
    private LevelInfo actualLevelInfo;
    /// <summary>
    /// Sum of all element counts in the level; it is the range of the weighted random pick in
    /// _CreateElement.
    /// </summary>
    private int sumOfLevelCount;
    /// <summary>
    /// Seconds since the last reset. Execute advances it and compares it with nextParamsChange.
    /// </summary>
    private float levelTime;
    /// <summary>
    /// Level time at which the next parameter set is applied; 0 or -1 means no further change,
    /// because Execute only checks values above 0.
    /// </summary>
    private float nextParamsChange;

    // creating element
    private float starTime;

    private OTObject tempPosObject;

    // end animation
    private bool _isEndAnimation = false;
    /// <summary>
    /// Seconds since the ClumpingElement goal was reached; used to end the _isEndAnimation hold
    /// after 3 s.
    /// </summary>
    private float _endAnimationTime;

    // end types
    private EndType _endType = EndType.ClumpingElement;

    // end survive
    private float _surviveTime = 20;

    // nightmare end
    private int _nightmareCCount = 0;
    /// <summary>
    /// Fallback goal; Enter and Reset replace it with the level's nightmareEndCount.
    /// </summary>
    private int _nightmareEndCount = 20;

    // mana end
    private int _manaCurrentCount = 0;
    /// <summary>
    /// Fallback goal; Enter and Reset replace it with the level's manaEndCount.
    /// </summary>
    private int _manaEndCount = 100;

    // change element size
    private float _elementSize;

    // tween
    private float _duration = 2.5f;
    /// <summary>
    /// Elapsed time of the completion-screen tween, which lasts _duration seconds (2.5).
    /// </summary>
    private float _actualTime;
    private OTEaseElasticInOut _easyElasticOut = new OTEaseElasticInOut();
    private OTEaseLinear _easeLinear = new OTEaseLinear();
    /// <summary>
    /// Full size of the completion sprite, captured the first time it is found. fromValue becomes a
    /// quarter of it, so a 400x200 sprite starts at 100x50 and grows back.
    /// </summary>
    private Vector2 _orginalSize = Vector2.one;
    private Vector2 fromValue = Vector2.one;
    private OTSprite _fantasyFaild;
    private OTSprite _gameOverMask;

    /// <summary>
    /// Per-reset copy of the level's element list with RANDOM entries replaced by concrete types;
    /// both the cache and _CreateElement read it.
    /// </summary>
    private List<ElementInfoOnLevel> elemInfoCopy = new List<ElementInfoOnLevel>();

    /// <summary>
    /// End-condition signature: true while the level goes on, false once it has ended, win or loss.
    /// </summary>
    private delegate bool FunctionDelegate(GameManager gManager);

    /// <summary>
    /// Indexed by the int value of EndType. Enter selects one entry per level.
    /// </summary>
    private FunctionDelegate[] _functionDelegates;
    private FunctionDelegate _actualFunction;

    // pause state
    private PauseFlowState _pauseState = PauseFlowState.Instance;
    private TutorialFlowState _tutorialState = TutorialFlowState.Instance;
    private ManaTutorial _manaTutorialState = ManaTutorial.Instance;
    private PauseTutorial _pauseTutorialState = PauseTutorial.Instance;

    // special power fixing
    private float _currentTimeEndType;
    /// <summary>
    /// Accumulates frame time so the survive bar is redrawn about once per second instead of every
    /// frame.
    /// </summary>
    private float _lastTime;
    private float _deltaTime;
    #endregion

    #region Contructor
        private Flow4Gameplay() {
            // Six slots, one per EndType handled below; Enter indexes this array with the level's
            // endLevelType, so each end type used by a level needs a slot here.
            _functionDelegates = new FunctionDelegate[6];
            _functionDelegates[(int)EndType.TapElement] = TapElement;
            _functionDelegates[(int)EndType.ClumpingElement] = ClumpingElement;
            _functionDelegates[(int)EndType.TimeSurvive] = TimeSurvive;
            _functionDelegates[(int)EndType.ElementSurvival] = ElementSurvival;
            _functionDelegates[(int)EndType.ManaStore] = ManaStore;
            _functionDelegates[(int)EndType.Infinite] = Infinite;
        }

        /// <summary>
        /// Static constructor: the single instance exists before any access to Instance.
        /// </summary>
        static Flow4Gameplay() {
            instance = new Flow4Gameplay();
        }

        public static Flow4Gameplay Instance {
            get {
                return instance;
            }
        }
    #endregion

    #region Properties

        public int countToEnd {
            get {
                return _countToEnd;
            }
            set {
                _countToEnd = value;
            }
        }

        public int actualCount {
            get {
                return _actualCount;
            }
            set {
                _actualCount = value;
            }
        }

        public int destroyCount {
            get {
                return _destroyCount;
            }
            set {
                _destroyCount = value;
            }
        }

        public bool StopCreate {
            get {
                return _stopCreate;
            }
            set {
                _stopCreate = value;
                // Mirrored into FlowChallenge so both flows agree on whether spawning is stopped.
                FlowChallenge.Instance.StopCreate = value;
            }
        }

    #endregion

    #region private Method

        /// <summary>
        /// Restarts the current level without going through Enter. _ResetData nulls actualLevelInfo
        /// and _Reset loads it again, so the goal values can only be read after _Reset. The
        /// end-condition function chosen by Enter is kept.
        /// </summary>
        public void Reset(bool refreshCache) {
            _ResetData(refreshCache);
            _Reset(refreshCache);
            _surviveTime = actualLevelInfo.endLevelState.surviveTime;
            _nightmareEndCount = actualLevelInfo.endLevelState.nightmareEndCount;
            _manaEndCount = actualLevelInfo.endLevelState.manaEndCount;
            PlayerStatInfo.Score = 0;
        }

    #endregion

    #region public Method

        /// <summary>
        /// Sets the field directly rather than through IsPause, so the pause button is left as it
        /// is; Execute then hands frames to the pause state.
        /// </summary>
        public void Pause() {
            _isPause = true;
            _pauseState.Enter();
        }

        /// <summary>
        /// Goes through the IsPause setter, which turns the pause button back on.
        /// </summary>
        public void Play() {
            _pauseState.Exit();
            IsPause = false;
        }

        /// <summary>
        /// Runs at most once per player: the ended flag is loaded from PlayerStatInfo in _Reset,
        /// and a repeat call while it is running is ignored.
        /// </summary>
        public void StartManaTutorial() {
            if(_isManaTutorialEnded || _isManaTutorial) {
                return;
            }
            _isManaTutorial = true;
            _manaTutorialState.Enter();
        }

        /// <summary>
        /// Stores completion in PlayerStatInfo, so later levels start with the tutorial already
        /// marked ended.
        /// </summary>
        public void EndManaTutorial() {
            if(_isManaTutorialEnded) {
                return;
            }
            _isManaTutorialEnded = true;
            PlayerStatInfo.IsManaTutorialEnded = true;
            _isManaTutorial = false;
            _manaTutorialState.Exit();
        }

        /// <summary>
        /// Same once-per-player rule as the mana tutorial, with its own saved flag.
        /// </summary>
        public void StartPauseTutorial() {
            if (_isPauseTutorialEnded || _isPauseTutorial) {
                return;
            }
            _isPauseTutorial = true;
            _pauseTutorialState.Enter();
        }

        public void EndPauseTutorial() {
            if (_isPauseTutorialEnded) {
                return;
            }
            _isPauseTutorialEnded = true;
            PlayerStatInfo.IsPauseTutorialEnded = true;
            _isPauseTutorial = false;
            _pauseTutorialState.Exit();
        }

        /// <summary>
        /// Returns false without changing anything if a tutorial is already running, so the caller
        /// can tell whether its tutorial started.
        /// </summary>
        public bool StartTutorial(int tutId) {
            if (_isTutorial) {
                return false;
            }
            _isTutorial = true;
            _tutorialState.SetTutorial(tutId);
            _tutorialState.Enter();
            return true;
        }

        /// <summary>
        /// Exits the tutorial state with no check on whether one was running.
        /// </summary>
        public void EndTutorial() {
            _tutorialState.Exit();
            _isTutorial = false;
        }

    #endregion

    #region Properties

        public bool IsPause {
            get {
                return _isPause;
            }
            set {
                // Only unpausing touches the pause button; setting true just records the flag.
                _isPause = value;
                if (!_isPause) {
                    MenuManager.PauseButtonActive(true);
                }
            }
        }

        public bool IsTutorial {
            get {
                return _isTutorial;
            }
            set {
                _isTutorial = value;
            }
        }

        public bool IsNightmareProtector {
            get {
                return _isNightmareProtector;
            }
            set {
                _isNightmareProtector = value;
                // Mirrored into FlowChallenge in the same way as StopCreate.
                FlowChallenge.Instance.IsNightmareProtector = value;
            }
        }
    #endregion

    #region Table Method

    /// <summary>
    /// Enter this state
    /// </summary>
    /// <param name="gManager"></param>
    public override void Enter(GameManager gManager) {
        // Order matters: _ResetData clears the cache and nulls actualLevelInfo, then the level
        // data is read and the end function picked, then _Reset(true) rebuilds the level and
        // requests a fresh cache.
        GameManager.DarkenBackground();
        LineManager.instance.BlastEmiter.renderer.enabled = true;

        // The spawned ActionTimer gets the GameManager reference it works with.
        GameObject actTimeObject = UnityEngine.Object.Instantiate(AssetsManager.ActionTime, gManager.transform.position, Quaternion.identity) as GameObject;
        actTimeObject.GetComponent<ActionTimer>().gManager = gManager;

        _ResetData(true);

        actualLevelInfo = LevelManager.GetLevelInfo(LevelManager.actualLevel);
        _endType = actualLevelInfo.endLevelState.endLevelType;
        _surviveTime = actualLevelInfo.endLevelState.surviveTime;
        _nightmareEndCount = actualLevelInfo.endLevelState.nightmareEndCount;
        _manaEndCount = actualLevelInfo.endLevelState.manaEndCount;
        gManager.GameType = _endType;
        // The end type's int value selects the per-frame check from the constructor's table.
        _actualFunction = _functionDelegates[(int)_endType];
        _Reset(true);
    }

    /// <summary>
    /// Used when OnGUI is called
    /// </summary>
    /// <param name="gManager"></param>
    public override void OnGUI(GameManager gManager) {
        // GUI is drawn only for the pause state; the other sub-states draw nothing through this
        // method.
        if(IsPause) {
            _pauseState.OnGUI(gManager);
        }
    }

    /// <summary>
    /// Update of this state
    /// </summary>
    /// <param name="gManager"></param>
    public override void Execute(GameManager gManager) {

        // The cache is built on the first frame after a reset, sized by GameManager.CacheSize, and
        // is not built again until _Reset requests it.
        if(shouldCreateCache) {
            ElementCache.CreateLevelCache(elemInfoCopy, GameManager.CacheSize);
            shouldCreateCache = false;
        }

        // Sub-states are checked in a fixed order. The first active one runs and the return skips
        // spawning, the goal check and the level timer, so levelTime does not advance while any of
        // them is active.
        if(_isTutorial) {
            _tutorialState.Execute();
            return;
        }

        if (_isManaTutorial) {
            _manaTutorialState.Execute();
            return;
        }


        if (_isPauseTutorial) {
            _pauseTutorialState.Execute();
            return;
        }

        // in pause state
        if (_isPause) {
            _pauseState.Execute();
            return;
        }

        // A false result means the level has ended. The destroy runs once because
        // _startDestroyAnim is cleared right after.
        if(!_actualFunction(gManager)) {
            if (_startDestroyAnim) {
                if (_isGoodComplete) {
                    // make nice destroy!! for really good game
                    GameManager.DestroyAllElementsOnTime(1.5f);
                }
                else {
                    // bad destroy for unsuccessful end of level!
                    GameManager.DestroyAllElements();
                }
                _startDestroyAnim = false;
            }
        }
        else {
            // Spawn timer. It keeps growing while _stopCreate is set, so the first frame after
            // spawning resumes creates an element at once.
            starTime += Time.deltaTime;
            
            // after time, create element
            if(starTime > actualLevelInfo.CreateObjectSpeed && !_stopCreate) {
                // With CreateObjectSpeed 1.0, the first frame on which starTime passes 1.0 spawns
                // one element and the timer restarts at 0.
                _CreateElement();

                // useless if -> for tutorial creation of limited elements number
                if(actualLevelInfo.levelName == Utils.LEVEL.LEVEL_1) {
                    // Per-level tutorial progress hooks run after each spawn. The LEVEL_2 branch
                    // tests LevelManager.actualLevel, while the others test the level's levelName.
                    GameManager.TutorialLauncher.UpdateForTut(1, 1);
                }
                else if (LevelManager.actualLevel == Utils.LEVEL.LEVEL_2) {
                    StartPauseTutorial();
                }
                else if(actualLevelInfo.levelName == Utils.LEVEL.LEVEL_4) {
                    // bottom tap
                    List<FreeElement> elemList = GameManager.GetListElement();
                    // Reports once for every element currently below y = 0, so one spawn can
                    // produce several calls.
                    foreach(FreeElement element in elemList) {
                        if(element.position.y < 0) {
                            GameManager.TutorialLauncher.UpdateForTut(1, 4);
                        }
                    }
                }
                else if (actualLevelInfo.levelName == Utils.LEVEL.LEVEL_5) {
                    GameManager.TutorialLauncher.UpdateForTut(1, 10);
                }
                else if (actualLevelInfo.levelName == Utils.LEVEL.LEVEL_6) {
                    GameManager.TutorialLauncher.UpdateForTut(1, 11);
                }
                starTime = 0;
            }
        }

        // Runs after the end check too, so the level clock keeps going after the level has ended.
        levelTime += Time.deltaTime;
        if(nextParamsChange > 0 && levelTime >= nextParamsChange) {
            // is boost active??
            if (!StateGPManager.CanUseBoost) {
                // While boosts are unavailable, the change is held back but the condition stays
                // true, so it is retried every frame until CanUseBoost allows it.
                return;
            }

            // Applies the next parameter set, then loads the start time of the following set or
            // disables further changes with -1.
            UseNextParams();

            // is more params??
            if(actualLevelInfo.HasNextParams) {
                nextParamsChange = actualLevelInfo.NextParams.startTime;
            }
            else {
                nextParamsChange = -1;
            }
        }
    }

    /// <summary>
    /// Exit of this state
    /// </summary>
    /// <param name="gManager"></param>
    public override void Exit(GameManager gManager) {
        // Hides the completion sprite and mask if a win has created them, so they do not carry
        // into the next state.
        if (_fantasyFaild != null) {
            _fantasyFaild.gameObject.SetActiveRecursively(false);
        }
        if (_gameOverMask != null) {
            _gameOverMask.gameObject.SetActiveRecursively(false);
        }
    }

    #endregion

    #region Public Method

    /// <summary>
    /// Advances the level's parameter set. The new size affects only elements spawned later, while
    /// the new speed is pushed to every enabled FreeElement already in the scene.
    /// </summary>
    public void UseNextParams() {
        actualLevelInfo.UseNextParams();

        // changing values
        _elementSize = actualLevelInfo.ElementSize;

        // Searches the whole scene on each call; disabled elements are skipped and keep their old
        // speed.
        Object[] arr = UnityEngine.Object.FindSceneObjectsOfType(typeof(FreeElement));
        for(int i = 0; i < arr.Length; i++) {
            FreeElement element = (FreeElement)arr[i];
            if(element.enabled) {
                element.SetSpeed(actualLevelInfo.ElementMoveSpeed);
            }
        }
    }

    /// <summary>
    /// Counter checked by ElementSurvival against _nightmareEndCount; the blue bar shows progress
    /// toward it.
    /// </summary>
    public void AddNightmare() {
        _nightmareCCount++;
        GUIManager.SetBlueBarSize(_nightmareEndCount, _nightmareCCount);
    }

    /// <summary>
    /// Counter checked by ManaStore against _manaEndCount; mana is added with no upper limit.
    /// </summary>
    public void AddMana(int mana) {
        _manaCurrentCount += mana;
        GUIManager.SetBlueBarSize(_manaEndCount, _manaCurrentCount);
    }

    #endregion

    #region Private Method

        /// <summary>
        /// Puts every per-level field back to its default. The fallback goal values (20 s survive,
        /// 20 nightmares, 100 mana) are used only until Enter or Reset reads the level data.
        /// </summary>
        private void _ResetData(bool clearCache) {
            _countToEnd = 0;
            _actualCount = 0;
            _destroyCount = 0;
            _endGameplay = false;
            _startDestroyAnim = false;
            _isAnimationCompleteEnded = true;
            _isGoodComplete = false;
            _isEndAnimation = false;
            _isNightmareProtector = false;
            _isInicializedCompleteField = false;
            // Nulled here; Enter and Reset both load it again before reading from it.
            actualLevelInfo = null;
            sumOfLevelCount = 0;
            starTime = 0;
            _currentTimeEndType = 0;
            _endType = EndType.ClumpingElement;
            _surviveTime = 20;
            _nightmareCCount = 0;
            _nightmareEndCount = 20;
            _manaCurrentCount = 0;
            _manaEndCount = 100;
            levelTime = 0f;

            // The cache is cleared only when the caller asks, so Reset(false) keeps the built
            // elements.
            if (clearCache) {
                ElementCache.ClearCache();
            }
        }

        /// <summary>
        /// Rebuilds the level from LevelManager.actualLevel. createCache says whether this is a
        /// full setup that needs a new cache and minigame slots.
        /// </summary>
        private void _Reset(bool createCache) {

            // update elements
            GameManager.instance.ClearData();
            
            // update GUI magic
            GUIManager.ShowHUD();
            GUIManager.RestartPowerUp();
            MenuManager.PauseButtonActive(true);
            LineManager.IsPaused = false;
            
            actualLevelInfo = LevelManager.GetLevelInfo(LevelManager.actualLevel);

            if(LevelManager.isMiniGame || LevelManager.isChallenge) {
                // mimigame message
                if(createCache) {
                    // Minigame and challenge slots are prepared only on a full setup.
                    GUIManager.PrepareSlotsForMinigame();
                }
            }

            // create & random
            bool shouldRandomize = false;
            // Builds elemInfoCopy with the same counts as the level list. For [RANDOM x3, FIRE
            // x5], the RANDOM entry gets a type from Utils.RandomElementType, which receives the
            // types already drawn in this pass, and FIRE stays as it is.
            elemInfoCopy.Clear();
            List<Utils.FREE_ELEMENT_TYPE> randomedList = new List<Utils.FREE_ELEMENT_TYPE>();
            for(int i = 0; i < actualLevelInfo.elementList.Count; i++) {
                Utils.FREE_ELEMENT_TYPE elemType = actualLevelInfo.elementList[i].elementType;
                if(elemType == Utils.FREE_ELEMENT_TYPE.RANDOM) {
                    shouldRandomize = true;
                    elemType = Utils.RandomElementType(randomedList);
                    randomedList.Add(elemType);
                }
                elemInfoCopy.Add(new ElementInfoOnLevel(elemType, actualLevelInfo.elementList[i].count));
            }

            // background 
            GameManager.DarkenBackground();
            
            // create cache only when its necessairy
            if(createCache || shouldRandomize) {
                // A cache is requested on a full setup or whenever random types were drawn, since
                // elemInfoCopy may then differ from what the existing cache was built from.
                shouldCreateCache = true;
            }

            // remove time
            levelTime = 0f;

            // next params change change
            if (actualLevelInfo != null) {
                // Parameters go back to the first set. nextParamsChange stays 0, which disables
                // changes, unless a next set exists.
                actualLevelInfo.ResetParams();
            }
            nextParamsChange = 0f;
            if(actualLevelInfo.HasNextParams) {
                nextParamsChange = actualLevelInfo.NextParams.startTime;
            }
                    


            // update data
            _countToEnd = actualLevelInfo.endLevelState.elementCount;
            // Loss threshold for both failure helpers.
            _destroyCount = actualLevelInfo.endLevelState.destroyCount;
            _elementSize = actualLevelInfo.ElementSize;

            for(int i = 0; i < actualLevelInfo.elementList.Count; i++) {
                // Relies on _ResetData having zeroed the sum, because it is accumulated with +=.
                // It uses the original counts, which match elemInfoCopy.
                sumOfLevelCount += actualLevelInfo.elementList[i].count;
            }

            // update game manager
            GameManager.instance.endType = actualLevelInfo.endLevelState.elementType;
            _endGameplay = false;
            _startDestroyAnim = false;

            // Both bars are set to empty at once (0 of 30), without animation.
            GUIManager.SetRedBarSizeInstant(30, 0);
            GUIManager.SetBlueBarSizeInstant(30, 0);
            // Needs a scene object named helperText with a TextMesh; its text is hidden on every
            // reset.
            TextMesh text = GameObject.Find("helperText").GetComponent<TextMesh>();
            text.renderer.enabled = false;

            _isPause = false;
            _isTutorial = false;

            // ManaTutorial creation
            _isManaTutorial = false;
            _isPauseTutorial = false;
            // Tutorial-ended flags come from saved player stats, so tutorials already finished are
            // not started again on later levels.
            _isManaTutorialEnded = PlayerStatInfo.IsManaTutorialEnded;
            _isPauseTutorialEnded = PlayerStatInfo.IsPauseTutorialEnded;
            
            
        }

        /// <summary>
        /// Weighted random pick. rand falls in 0..sumOfLevelCount and the loop walks elemInfoCopy
        /// from the last entry, taking the first entry where rand &gt;= the remaining width. With
        /// counts A:2, B:3, C:5 (sum 10): rand 7 gives C (width 5), rand 3 gives B (width 2), rand
        /// 1 gives A (width 0). Each type's chance is therefore its count divided by the sum.
        /// </summary>
        private void _CreateElement() {
            FreeElement gObject = null;

            // get element to create
            int rand = (int) UnityEngine.Random.Range(0f, sumOfLevelCount);
            int width = sumOfLevelCount;
            for(int i = 0; i < elemInfoCopy.Count; i++) {
                width -= elemInfoCopy[elemInfoCopy.Count - 1 - i].count;
                if(rand >= width) {
                    // An EMPTY entry produces no element for this tick; Execute still resets the
                    // spawn timer, so EMPTY weight thins out spawning.
                    if(elemInfoCopy[elemInfoCopy.Count - 1 - i].elementType != Utils.FREE_ELEMENT_TYPE.EMPTY) {

                        // While the protector is on, a drawn NIGHTMARE is replaced by the first
                        // non-NIGHTMARE entry in list order.
                        if(_isNightmareProtector && elemInfoCopy[elemInfoCopy.Count - 1 - i].elementType == Utils.FREE_ELEMENT_TYPE.NIGHTMARE) {
                            // protect from creating nightmare -> create other element
                            for(int j = 0; j < elemInfoCopy.Count; j++) {
                                if(elemInfoCopy[j].elementType != Utils.FREE_ELEMENT_TYPE.NIGHTMARE) {
                                    gObject = ElementCache.GetElement(elemInfoCopy[j].elementType);
                                    break;
                                }
                            }
                        }
                        else {
                            gObject = ElementCache.GetElement(elemInfoCopy[elemInfoCopy.Count - 1 - i].elementType);
                        }
                    }
                    else {
                        return;
                    }
                    break;
                }
            }
            
            // change element size
            if(gObject.GetElementType() == Utils.FREE_ELEMENT_TYPE.NIGHTMARE) {
                // Nightmares spawn 25% larger; with _elementSize 80 they are 100x100.
                gObject.SetSize(_elementSize * 1.25f, _elementSize * 1.25f);
            }
            else {
                gObject.SetSize(_elementSize, _elementSize);
            }
            
            // get element position
            int rectCount = GameManager.GetListElement().Count;
            // Origin is at the screen centre. x is random but keeps the element fully inside the
            // width: with width 800 and size 100, x lies in -350..350. y puts it just above the
            // top edge.
            gObject.position = new Vector2(((Screen.width / 2) * -1) + gObject.size.x / 2 + (UnityEngine.Random.value * (Screen.width - gObject.size.x)),
                                            ((Screen.height - 2)/ 2) + gObject.size.y / 2);

            // fix for creating
            if(rectCount > 1) {
                // Compares with the second-to-last element in GameManager's list. On overlap, the
                // new element moves to the screen edge opposite that element's side: right of
                // centre sends it to the left edge, otherwise to the right edge.
                FreeElement obj = GameManager.GetListElement()[rectCount - 2];
                if(_IsCollision(obj, gObject)) {
                    if(obj.position.x > 0) {
                        gObject.position = new Vector2(((Screen.width / 2) * -1) + gObject.size.x / 2, ((Screen.height) / 2) + gObject.size.y / 2);
                    }
                    else {
                        gObject.position = new Vector2(((Screen.width / 2) - gObject.size.x / 2), ((Screen.height) / 2) + gObject.size.y / 2);
                    }
                }
            }

            // move speed
            gObject.SetSpeed(actualLevelInfo.ElementMoveSpeed);
            
            // rotation speed
            gObject.rotationSpeed = UnityEngine.Random.Range(-1f, 1f);
            // Keeps the spin magnitude at least 0.5 and the sign random: 0.2 becomes 0.5, -0.1
            // becomes -0.5, and -0.8 is kept.
            if(gObject.rotationSpeed < 0) {
                gObject.rotationSpeed = Mathf.Min(gObject.rotationSpeed, -0.5f);
            }
            else {
                gObject.rotationSpeed = Mathf.Max(gObject.rotationSpeed, 0.5f);
            }
        }
    
        /// <summary>
        /// Axis-aligned box overlap test on centre and size. The miny values hold the top edge and
        /// the maxy values the bottom edge. The test is true when both x ranges and y ranges
        /// overlap, and touching edges count as overlap.
        /// </summary>
        private bool _IsCollision(OTObject obj1, OTObject obj2) {
            float minx1 = obj1.position.x - obj1.size.x / 2;
            float maxx1 = obj1.position.x + obj1.size.x / 2;
            float miny1 = obj1.position.y + obj1.size.y / 2;
            float maxy1 = obj1.position.y - obj1.size.y / 2;

            float minx2 = obj2.position.x - obj2.size.x / 2;
            float maxx2 = obj2.position.x + obj2.size.x / 2;
            float miny2 = obj2.position.y + obj2.size.y / 2;
            float maxy2 = obj2.position.y - obj2.size.y / 2;

            return (minx1 <= maxx2) && (maxx1 >= minx2) && (miny1 >= maxy2) && (maxy1 <= miny2);
        }

    #endregion

    #region Functions 
        
        private bool TapElement(GameManager gManager) {
            // Never ends the level itself, so elements keep spawning indefinitely under this end
            // type.
            return true;
        }

        /// <summary>
        /// Goal is reached when gManager.actualCount reaches _countToEnd; otherwise the failure
        /// rule decides. From the goal frame on, it returns false, so spawning stops.
        /// </summary>
        private bool ClumpingElement(GameManager gManager) {
            // goal?
            if (gManager.actualCount >= _countToEnd) {
                // show end animation
                if (!_isEndAnimation) {
                    // While _isEndAnimation is true, _GoodCompleteLevel holds the transition. It
                    // is cleared after more than 3 s; if the transition does not happen on that
                    // frame, the next call sets it again and opens a new 3 s window.
                    _isEndAnimation = true;
                    _endAnimationTime = 0f;
                }
                else {
                    _endAnimationTime += Time.deltaTime;
                    // if no goal result -> stop previous animation and exit
                    if (_endAnimationTime > 3f) {
                        _isEndAnimation = false;
                    }
                }

                // goal for next level
                _GoodCompleteLevel(gManager);
                return false;
            }

            return _BadCompleteLevel(gManager);
        }

        private bool TimeSurvive(GameManager gManager) {
            // goal?
            if (_currentTimeEndType < _surviveTime) {
                // update gui
                _deltaTime = Time.deltaTime;
                _currentTimeEndType += _deltaTime;
                _lastTime += _deltaTime;
                if (_lastTime > 1f) {
                    GUIManager.SetBlueBarSize((int)_surviveTime, (int)_currentTimeEndType);
                    _lastTime = 0;
                }
            }
            else {
                // fix for really completing level
                if (_surviveTime != _currentTimeEndType) {
                    _currentTimeEndType = _surviveTime;
                    GUIManager.SetBlueBarSize((int)_surviveTime, (int)_currentTimeEndType);
                }
                // goal for next level
                _GoodCompleteLevel(gManager);
                return false;
            }

            // The failure rule is still checked on every surviving frame.
            return _BadCompleteLevel(gManager);
        }

        /// <summary>
        /// Progress comes only from AddNightmare calls.
        /// </summary>
        private bool ElementSurvival(GameManager gManager) {
            // goal?
            if(_nightmareCCount >= _nightmareEndCount) {
                // goal for next level
                _GoodCompleteLevel(gManager);
                return false;
            }

            return _BadCompleteLevel(gManager);
        }

        /// <summary>
        /// Progress comes only from AddMana calls.
        /// </summary>
        private bool ManaStore(GameManager gManager) {
            // goal?
            if(_manaCurrentCount >= _manaEndCount) {
                // goal for next level
                _GoodCompleteLevel(gManager);
                return false;
            }

            return _BadCompleteLevel(gManager);
        }


        private bool Infinite(GameManager gManager) {

            // Has no win condition; the only ending is reaching the destroy threshold, which goes
            // to the restart screen.
            return _BadCompleteLevelWithRestart(gManager);
        }

    #endregion

    #region Complete/Incomplete Level
        /// <summary>
        /// Called on every frame while the goal holds. The first block runs once. Outside
        /// challenges, the completion sprite grows with an elastic ease from a quarter size to full
        /// size over 2.5 s while the mask fades from 0 to 1. The state change waits until that
        /// animation has run for more than 3 s and any ClumpingElement hold has ended.
        /// </summary>
        private void _GoodCompleteLevel(GameManager gManager) {
            if(!_startDestroyAnim && !_endGameplay) {
                // animation destroy -> for game end
                _startDestroyAnim = true;
                _endGameplay = true;
                _isGoodComplete = true;

                MenuManager.PauseButtonActive(false);

                // sound feedback
                AudioManager.Instance.SoundOut();
                AudioManager.Instance.PlaySound(AudioManager.SOUND_PLAY.FANTASY_COMPLETED, false);

                GUIManager.RestartPowerUp();
            }
            
            // casual. completed level
            if (!LevelManager.isChallenge) {
                // one time initilization
                if (!_isInicializedCompleteField) {
                    // look for gui elements
                    if (_fantasyFaild == null) {
                        _fantasyFaild = GameManager.instance.fantasyComplited;
                        _orginalSize = _fantasyFaild.size;
                        // The tween starts at a quarter of the original size.
                        fromValue = _orginalSize / 4;
                    }
                    if (_gameOverMask == null) {
                        _gameOverMask = GameManager.instance.gameOverGoodField;
                    }
                    _fantasyFaild.gameObject.SetActiveRecursively(true);
                    _gameOverMask.gameObject.SetActiveRecursively(true);
                    _gameOverMask.alpha = 0f;

                    _isInicializedCompleteField = true;
                    _actualTime = 0f;
                    _fantasyFaild.size = fromValue;

                    // hide hud
                    GUIManager.HideHUD();
                }

                // update animation
                _deltaTime = Time.deltaTime;
                _actualTime += _deltaTime;
                if (_actualTime < _duration) {
                    Vector2 size = Vector2.zero;
                    // Ease arguments are elapsed time, start value, total change and duration, so
                    // the sprite reaches _orginalSize at 2.5 s.
                    size.x = _easyElasticOut.ease(_actualTime, fromValue.x, _orginalSize.x - fromValue.x, _duration);
                    size.y = _easyElasticOut.ease(_actualTime, fromValue.y, _orginalSize.y - fromValue.y, _duration);
                    _fantasyFaild.size = size;
                }
                if (_actualTime < _duration) {
                    _gameOverMask.alpha = _easeLinear.ease(_actualTime, 0, 1, _duration);
                }

                // Stays false on every frame until 3 s have passed, which blocks the transition
                // below.
                _isAnimationCompleteEnded = false;
                // end animation??
                if (_actualTime > 3f) {
                    _isAnimationCompleteEnded = true;
                }
            }

            // all done?? -> get to next level
            if (_isEndAnimation || !_isAnimationCompleteEnded) {
                // Nothing past this point runs until both the end hold and the completion
                // animation are done.
                return;
            }
            
            // kill line manager
            LineManager.DestroyImmediatelyAllLine(false);

            // game complete!
            if(actualLevelInfo.isNewElement) {

                // A level that unlocks a new element advances the level and shows the unlock
                // state.
                OT.view.position = Vector2.zero;
                // Each transition also waits until the blue bar stops changing; Execute keeps
                // calling this method, so it is retried on the next frame.
                if (!GUIManager.IsBlueBarChange) {
                    LevelManager.NextLevel();
                    gManager.ChangeState(Flow5NewElement.Instance);
                }
            }
            else {

                // challange or normal?
                actualLevelInfo.isLevelComplete = true;
                if (LevelManager.isChallenge) {
                    OT.view.position = Vector2.zero;
                    // save challenge result
                    FlowGameOverRestart.badComplete = false;
                    // Index into the completed array is the offset from CHALLENGE_1, so challenge
                    // levels have to follow CHALLENGE_1 in the enum.
                    int challengeLevel = (int)LevelManager.actualLevel - (int)Utils.LEVEL.CHALLENGE_1;
                    PlayerStatInfo.ChallengeLevelInfo.completed[challengeLevel] = true;

                    if (!GUIManager.IsBlueBarChange) {
                        gManager.ChangeState(FlowGameOverRestart.Instance);
                    }
                }
                else {
                    // A normal level advances first, then the new level decides the target:
                    // END_LEVEL goes to the last scene and any other level goes to the menu.
                    LevelManager.NextLevel();
                    OT.view.position = Vector2.zero;
                    if(LevelManager.actualLevel == Utils.LEVEL.END_LEVEL) {
                        if (!GUIManager.IsBlueBarChange) {
                            gManager.ChangeState(FlowLastSceneGameplay.Instance);
                        }
                    }
                    else {
                        if (!GUIManager.IsBlueBarChange) {
                            gManager.ChangeState(Menu.Instance);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Levels at or after MINIGAME_1 in enum order use the restart variant. For the others,
        /// reaching _destroyCount ends the level as a failure and returns false.
        /// </summary>
        private bool _BadCompleteLevel(GameManager gManager) {
            // nightmare and mana are in minigame type -> only if minigame loose condition is from another f. type
            if(LevelManager.actualLevel >= Utils.LEVEL.MINIGAME_1) {
                return _BadCompleteLevelWithRestart(gManager);
            }

            if (gManager.actualDestroyCount >= _destroyCount) {
                if(!_startDestroyAnim && !_endGameplay) {
                    // animation destroy -> for game end
                    _startDestroyAnim = true;
                    _endGameplay = true;

                    MenuManager.PauseButtonActive(false);

                    // sound feedback
                    AudioManager.Instance.SoundOut();
                    AudioManager.Instance.PlaySound(AudioManager.SOUND_PLAY.FANTASY_FAILD, false);

                    GUIManager.RestartPowerUp();
                }


                // go back to menu
                if(!GUIManager.IsAnimating) {
                    // Moves to the lose state only when the GUI is idle and no elements are left
                    // or none are active, so the destroy finishes first.
                    if(GameManager.GetListElement().Count == 0 || GameManager.GetActiveElementCount() == 0) {
                        // looser -> into loose animation state
                        gManager.ChangeState(FlowBeforeGameOver.Instance);
                    }
                }

                return false;
            }

            // Below the threshold the level goes on.
            return true;
        }

        /// <summary>
        /// Failure path that leads to the restart screen. It skips the sound and pause-button
        /// effects of _BadCompleteLevel.
        /// </summary>
        private bool _BadCompleteLevelWithRestart(GameManager gManager) {
            // fix fo minigame -> restart or remove element!
            if (gManager.actualDestroyCount >= _destroyCount) {
                if (!_startDestroyAnim && !_endGameplay) {
                    // animation destroy -> for game end
                    _startDestroyAnim = true;
                    _endGameplay = true;
                }

                // special type complete!
                FlowGameOverRestart.badComplete = true;

                if (!GUIManager.IsAnimating) {
                    gManager.ChangeState(FlowGameOverRestart.Instance);
                }

                return false;
            }

            return true;
        }

    #endregion
}
