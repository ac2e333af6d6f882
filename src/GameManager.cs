/*
 * A scene singleton that runs the level's state machine from Update and OnGUI and keeps the
 * round's counters, which gameplay states and elements reach through static wrappers. Elements
 * register themselves in _element, and a drawn line builds a chain in _chousenElement. The chain's
 * first element sets _actualType, locks GUI input and marks every other type, while a mismatching
 * element breaks the chain. A finished chain of two or more is marked for destruction and, when
 * its type is among the goal flags in _endLType, added to _actualCount, which moves GUIManager's
 * blue bar; failures raise _actualDestroyCount and the red bar. _ResetState ends every chain, and
 * Update also eases the background tint toward grey after BackroundAnimation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class GameManager : MonoBehaviour {
    public static GameManager instance = null;
    public OTFilledSprite _background;
    public OTFilledSprite _gameOverBackground;
    public OTFilledSprite _tutorialBackground;
    public OTFilledSprite lastSceneBackground;
    public OTSprite fantasyComplited;
    public OTSprite fantasyFailed;
    public OTSprite gameOverMask;
    public OTSprite gameOverGoodField;
    public ParticleEmitter glimmerEmiter;
    public Material glimmerMaterial;
    public MotionBlur mblure;
    public FadeManager fadeManagerRed;

    public GameObject manEarnObject;
    public GameObject manaTutorial;
    public GameObject pauseTutorial;
    public FlowBuyFullVersion fullVersionScreen;

    public int manaMultiAddValue = 0;

    public GUISkin skin;
    public Matrix4x4 matrix;
    //-----------------------------------------
	public float W = 640;
    public float H = 960f;

    public int cacheSize = 10;
    public bool allowElementInstantiation = false;

    private bool _isBackroundAnimation;
    private bool _isStrongDream = false;
    private bool _isDandelionMulti = false;

    float _tweenTime;
    float _duration;

    Color fromValue;
    Color toValue;

    OTEaseLinear _easeLinear = new OTEaseLinear();

    /// <summary>
    /// Holds every registered element.
    /// </summary>
    List<FreeElement> _element = new List<FreeElement>();
    /// <summary>
    /// Holds the current chain in drawing order; its last element marks where the line ended.
    /// </summary>
    List<FreeElement> _chousenElement = new List<FreeElement>();
    /// <summary>
    /// These scratch lists let elements be destroyed or reset from a copy instead of while
    /// enumerating _element or the chain.
    /// </summary>
    List<FreeElement> _toRemove = new List<FreeElement>();
    List<FreeElement> _toReset = new List<FreeElement>();

    EndType _gameType = EndType.ClumpingElement;

    /// <summary>
    /// The type of the chain in progress, or EMPTY when no line is being drawn.
    /// </summary>
    Utils.FREE_ELEMENT_TYPE _actualType = Utils.FREE_ELEMENT_TYPE.EMPTY;
    /// <summary>
    /// The goal element types as bit flags, tested with &amp;.
    /// </summary>
    Utils.FREE_ELEMENT_TYPE _endLType = Utils.FREE_ELEMENT_TYPE.EMPTY;

    /// <summary>
    /// Goal progress, shown by the blue bar.
    /// </summary>
    int _actualCount = 0;
    /// <summary>
    /// Failures counted against the player, shown by the red bar.
    /// </summary>
    int _actualDestroyCount = 0;
    int _moveCount = 0;
    int _combo = 0;

    Vector2 _lastPosition = Vector2.zero;
    TutorialLauncher tutorialLauncher = null;

    FiniteStateMachine<GameManager> FSM = null;
    bool initialized = false;

    void Awake() {
        Application.targetFrameRate = 60;
        instance = this;
        matrix = Matrix4x4.identity;
        // Scales GUI drawn for W by H to the real screen; a 320 by 480 screen gives a scale of 0.5
        // on both axes.
        matrix.SetTRS(Vector3.zero, Quaternion.identity, new Vector3((float)Screen.width / W, (float)Screen.height / H, 1));
        OT.objectPooling = false;
    }

    void OnApplicationQuit() {
    }

    void OnApplicationPause(bool pause) {
        MenuManager.PauseOnNoSound();
    }

	void Start () {
        // Clearing before Initialize starts each scene with empty lists and zero counters.
        ClearData();
        if (!initialized)
            Initialize();

        FSM = new FiniteStateMachine<GameManager>();
        // LEVEL_1 and levels numbered 25 or more skip the menu. Those at or past MINIGAME_1 start
        // at Flow3Target on a random gallery background, and the rest start at
        // Flow1BackgroundEnter.
        if((LevelManager.actualLevel != Utils.LEVEL.LEVEL_1) && ((int)LevelManager.actualLevel < 25))
            FSM.Configure(GameManager.instance, Menu.Instance);
        else if(LevelManager.actualLevel >= Utils.LEVEL.MINIGAME_1) {
            FSM.Configure(GameManager.instance, Flow3Target.Instance);
            SetRandomBackground();
        } else {
            FSM.Configure(GameManager.instance, Flow1BackgroundEnter.Instance);
        }

        tutorialLauncher = gameObject.GetComponent<TutorialLauncher>();
    }

    void Initialize() {
        InicializeBackground();
        InicializedPrivateData();

        // Particle sizes scale with the screen width relative to Utils.DestinityWidth.
        glimmerEmiter.minSize = glimmerEmiter.minSize * (Screen.width / Utils.DestinityWidth);
        glimmerEmiter.maxSize = glimmerEmiter.maxSize * (Screen.width / Utils.DestinityWidth);
        manaTutorial.SetActiveRecursively(false);
        pauseTutorial.SetActiveRecursively(false);

        initialized = true;
    }

    void InicializedPrivateData() {
        InicializePrefab();
    }

    void InicializePrefab() {
    }

    void ClearAll() {
        OT.objectPooling = false;
        OT.DestroyAll();
        ClearData();
    }

    public void ClearData() {
        // Clears per-round state only: _combo, _gameType, _isDandelionMulti and _toReset keep
        // their values.
        _element.Clear();
        _chousenElement.Clear();
        _toRemove.Clear();

        _actualType = Utils.FREE_ELEMENT_TYPE.EMPTY;
        _endLType = Utils.FREE_ELEMENT_TYPE.EMPTY;
        _actualCount = 0;
        _actualDestroyCount = 0;
        _moveCount = 0;
        _isBackroundAnimation = false;
        _isStrongDream = false;
        _tweenTime = 0;
        _duration = 0;
        _lastPosition = Vector2.zero;
    }

    public static void SClearData() {
        // Returns quietly when no GameManager has set instance yet.
        if(instance == null)
            return;

        instance.ClearData();
    }

    public static void SetBackground(string bcName) {
        instance._SetBackground(bcName);
    }

    public static OTFilledSprite GetBackground() {
        return instance._GetBackground();
    }

    public static void SetRandomBackground() {
        instance._SetRandomBackground();
    }

    public static void RegisterElement(FreeElement element) {
        instance._RegisterElement(element);
    }

    public static void UnregisterElement(FreeElement element) {
        instance._UnregisterElement(element);
    }

    public static bool RegisterChousenElement(FreeElement element) {
        return instance._RegisterChousenElement(element);
    }

    public static void UnregisterChousenElement(FreeElement element) {
        instance._UnregisterChousenElement(element);
    }

    public static void InicializeBackground() {
        instance._InicializeBackground();
    }

    public static void ResetChouseElementState() {
        instance._ResetChouseElementState();
    }

    public static void DestroyElement() {
        instance._DestroyElement();
    }

    public static void DestroyElementOnLine(bool refreshGUI = true) {
        // Outside ClumpingElement games, a line never adds to the goal count here.
        if(SGameType != EndType.ClumpingElement)
            instance._DestroyElementOnLine(false);
        else instance._DestroyElementOnLine(refreshGUI);
    }

    public static void DestroyChousenElement(bool instant = false) {
        instance._DestroyChousenElement(instant);
    }

    public void ChangeState(FSMState<GameManager> e) {
        FSM.ChangeState(e);
    }

    public static void SChangeState(FSMState<GameManager> e) {
        instance.ChangeState(e);
    }

    public void RestartGame() {
        // Destroys every OT object and clears the data, then runs the scene setup again.
        ClearAll();
        Initialize();
    }

    public static List<FreeElement> GetListElement() {
        return instance._GetListElement();
    }

    public static List<FreeElement> GetChousenListElement() {
        return instance._GetChousenListElement();
    }

    public static int GetActiveElementCount() {
        return instance._GetActiveElementCount();
    }
    public static void DestroyAllElements() {
        instance._DestroyAllElements();
    }
    public static void DestroyAllElementsOnTime(float time) {
        instance._DestroyAllElementsOnTime(time);
    }
    public static void DestroyAllElementsImmediately() {
        instance._DestroyAllImmediately();
    }

    public static void AddOneToDestroyElementCount(bool flash = true) {
        instance._AddOneToDestroyElementCount(flash);
    }

    public static void ResetRenderLine() {
        instance._ResetRenderLine();
    }

    public static void ResetState() {
        instance._ResetState();
    }

    public static void AddDandelionEndCountAndRefreshGUI() {
        instance._AddDandelionEndCountAndRefreshGUI();
    }

    public static void AddOneToEndCountAndRefreshGUI(Utils.FREE_ELEMENT_TYPE endType) {
        instance._AddOneToEndCountAndRefreshGUI(endType);
    }

    public static void AddEndCountAndRefreshGUI() {
        instance._AddEndCountAndRefreshGUI();
    }

    public static int ManaMultiAddValue {
        get { return instance.manaMultiAddValue; }
        set { instance.manaMultiAddValue = value; }
    }

    public static void BackroundAnimation(bool bgAnimation) {
        instance._BackroundAnimation(bgAnimation);
    }

    public static void ResetBackroundAnimation() {
        instance._ResetBackroundAnimation();
    }

    public static void SetRedBloom() {
        instance._setRedBloom();
    }

    public static void SetGlimmerEmiterColor(Color color) {
        instance.glimmerMaterial.SetColor("_TintColor", color);
    }

    public static void PlayFullVersionScreen() {
        instance._PlayFullVersionScreen();
    }

    public static GameObject ManEarnObject {
        get { return instance.manEarnObject; }
        set { instance.manEarnObject = value; }
    }

    public static ParticleEmitter GlimmerEmiter {
        get { return instance.glimmerEmiter; }
        set { instance.glimmerEmiter = value; }
    }


    public static GUISkin Skin {
        get { return instance.skin; }
    }

    public static Matrix4x4 GUIMatrix {
        get { return instance.matrix; }
    }

    public static int CacheSize {
        get { return instance.cacheSize; }
    }

    public static bool AllowElementInstantiation {
        get { return instance.allowElementInstantiation; }
    }

    public static FSMState<GameManager> GetCurrentState {
        get { return instance.FSM.GetCurrentState(); }
    }

    public static int ActualDestroyCount {
        get { return instance.actualDestroyCount; }
        set { instance.actualDestroyCount = value; }
    }
    
    public Utils.FREE_ELEMENT_TYPE endType {
        get { return _endLType; }
        set { _endLType = value; }
    }

    public int actualCount {
        get { return _actualCount; }
        set { _actualCount = value; }
    }

    public int actualDestroyCount {
        get { return _actualDestroyCount; }
        set { _actualDestroyCount = value; }
    }

    public int moveCount {
        get { return _moveCount; }
        set { _moveCount = value; }
    }

    public int combo {
        get { return _combo; }
        set { _combo = value; }
    }

    public EndType GameType {
        get { return _gameType; }
        set { _gameType = value; }
    }

    public static OTFilledSprite GameOverBackground {
        get { return instance._gameOverBackground; }
        set { instance._gameOverBackground = value; }
    }

    public static OTFilledSprite TutorialBackground {
        get { return instance._tutorialBackground; }
        set { instance._tutorialBackground = value; }
    }
    
    public static TutorialLauncher TutorialLauncher {
        get { return instance.tutorialLauncher; }
        set { instance.tutorialLauncher = value; }
    }

    public static EndType SGameType {
        get { return instance.GameType; }
        set { instance.GameType = value; }
    }

    public static Vector2 LastPosition {
        get { return instance._lastPosition; }
        set { instance._lastPosition = value; }
    }

    public static bool IsStrongDream { get { return instance._isStrongDream; } set { instance._isStrongDream = value; } }
    public static bool IsDandelionMulti { get { return instance._isDandelionMulti; } set { instance._isDandelionMulti = value; } }

    public static Utils.FREE_ELEMENT_TYPE ActualType { get { return instance._actualType; } set { instance._actualType = value; } }

    public static FiniteStateMachine<GameManager> FiniteStateMachine { get { return instance.FSM; } }

    void Update() {
		// The current state updates before the tint tween each frame.
		FSM.Update();

        if(_isBackroundAnimation) {
            // A linear ease gives value = from + (to - from) * t / duration, so a move from white
            // to 0.4 over 1.5 s gives 0.7 at t = 0.75. Alpha stays 1 from Color.white. The first
            // frame past the duration stops the tween without writing the end colour.
            if(_tweenTime < _duration) {
            Color c = Color.white;

            c.r = _easeLinear.ease(_tweenTime, fromValue.r, toValue.r - fromValue.r, _duration);
            c.g = _easeLinear.ease(_tweenTime, fromValue.g, toValue.g - fromValue.g, _duration);
            c.b = _easeLinear.ease(_tweenTime, fromValue.b, toValue.b - fromValue.b, _duration);
            
            _background.tintColor = c;
            } else {
                _isBackroundAnimation = false;
            }

            _tweenTime += Time.deltaTime;
        }
    }

    void OnGUI() {
        GUI.skin = skin;
        // Skin and matrix are set before the state draws, so states lay out in W by H units.
        GUI.matrix = matrix;

        FSM.OnGUI();
    }

    void _PlayFullVersionScreen() {
        fullVersionScreen.gameObject.SetActiveRecursively(true);
        fullVersionScreen.position = OT.view.position;
        fullVersionScreen.size = new Vector2(Screen.width, Screen.height);
    }

    List<FreeElement> _GetListElement() {
        return instance._element;
    }

    List<FreeElement> _GetChousenListElement() {
        return instance._chousenElement;
    }

    int _GetActiveElementCount() {
        // Counts only elements whose component is enabled, not every registered one.
        if(_element == null)
            return 0;

        int activeCount = 0;
        for(int i = 0; i < _element.Count; i++) {
            if(_element[i].enabled)
                activeCount++;
        }
        return activeCount;
    }

    void _InicializeBackground() {
        // The background fills the screen, centered and without scrolling.
        _background.scrollSpeed = new Vector2(0, 0);
        _background.size = new Vector2(Screen.width, Screen.height);
        lastSceneBackground.size = new Vector2(Screen.width, Screen.height);
        lastSceneBackground.gameObject.SetActiveRecursively(false);
        _background.position = Vector2.zero;
        _background.depth = 1000;
    }

    void _SetBackground(string bcName) {
        instance._background.image = AssetsManager.GetTexture(bcName);
        instance._background.materialReference = "transparentAlpha";
    }

    OTFilledSprite _GetBackground() {
        return instance._background;
    }

    void _SetRandomBackground() {
        PlayerStatInfo.GalleryInfo.Unlock();
        int unlockedCount = PlayerStatInfo.GalleryInfo.unlocked.Length;
        bool findImage = false;
        int needImage = 0;

        // Draws random indices from 0 to 21 and gives up after as many misses as unlocked has
        // entries; repeated indices count as misses too. Every draw is only in range when the
        // array holds at least 22 entries.
        while(!findImage && unlockedCount > 0) {
            needImage = UnityEngine.Random.Range(0, 22);
            if(PlayerStatInfo.GalleryInfo.unlocked[needImage])
                findImage = true;
            else
                unlockedCount--;
        }

        // With no hit, index 1 is used whether or not it is unlocked.
        if(!findImage)
            needImage = 1;

        SetBackground(GalleryInfoStorage.GalleryImageLookup[needImage]);
    }

    void _RegisterElement(FreeElement element) {
        _element.Add(element);
        // An element that appears mid-chain with a different type is marked like the others
        // already were.
        if(_actualType != Utils.FREE_ELEMENT_TYPE.EMPTY && element.GetElementType() != _actualType) {
            element.SetChousenParameters();
        }
    }
    void _UnregisterElement(FreeElement element) {
        _element.Remove(element);
    }

    bool _RegisterChousenElement(FreeElement element) {
        // The first element of a chain decides its type.
        if(_actualType == Utils.FREE_ELEMENT_TYPE.EMPTY) {
            LineManager.CheckAndSetActualLine();
            // No chain starts while LineManager refuses a line, and nothing is added.
            if(!LineManager.CanDrawLine)
                return false;

            _actualType = element.GetElementType();
            AudioManager.Instance.PlaySound(AudioManager.SOUND_PLAY.DRAW_LINE, true);
            LineManager.ChangeComplexParticleColor(element.color1, element.color2);
            // Power-ups take no input while the line is drawn, until _ResetState unlocks them.
            GUIManager.LockInputGUI(false);

            foreach(FreeElement el in _element) {
                if(el.GetElementType() != _actualType && !el.isDestroy) {
                    el.SetChousenParameters();
                }
            }
        }

        // Right after a new start this always matches, so the first element joins its own chain.
        if(element.GetElementType() == _actualType) {
            instance._chousenElement.Add(element);
            LineManager.SetFreeElementToPointLine(element);
            AudioManager.Instance.PlayChousenElementSound();
            return true;
        } else {
            // Advances a tutorial step on level 1 when a mismatch breaks a chain that had already
            // started.
            if(LevelManager.actualLevel == Utils.LEVEL.LEVEL_1 && instance._chousenElement.Count >= 1) {
                tutorialLauncher.UpdateForTut(10, 2);
            }
            // A wrong element breaks the chain: it, the line and the chosen elements are all
            // destroyed. The broken chain counts as one failure through _DestroyChousenElement.
            element.DestroyWithParticle(LineManager.BadDestroyparticle != null, null);
            LineManager.DestroyImmediately();
            instance._DestroyChousenElement();
            instance._ResetChouseElementState();

            return false;
        }
    }

    void _UnregisterChousenElement(FreeElement element) {
        instance._chousenElement.Remove(element);
    }

    void _ResetChouseElementState() {
        // Gathers the live elements first, so _element can change during ResetData without
        // breaking the loop.
        foreach(FreeElement el in instance._element) {
            if(!el.isDestroy) {
                _toReset.Add(el);
            }
        }
        foreach(FreeElement el in instance._toReset) {
            if(el != null && !el.isDestroy) {
                el.ResetData();
            }
        }
        _toReset.Clear();
        _ResetState();
    }

    void _DestroyElement() {
        // A single element is neither destroyed nor counted, but the chain state is reset either
        // way.
        if(instance._chousenElement.Count > 1) {
            foreach(FreeElement el in instance._chousenElement) {
                if(!el.isDestroy) {
                    el.DestroyWithAnimation("Destroy");
                }
            }
            _AddEndCountAndRefreshGUI();

            _ResetState();
        }
        instance._ResetChouseElementState();
    }

    void _DestroyChousenElement(bool instant = false) {
        foreach(FreeElement el in instance._chousenElement) {
            _toRemove.Add(el);
        }
        foreach(FreeElement el in instance._toRemove) {
            // With instant set, elements already marked as destroyed are destroyed again as well.
            if(!el.isDestroy || instant) {
		        el.DestroyWithParticle(false, LineManager.BadDestroyparticle, instant);
            }
        }
        _toRemove.Clear();

        instance._ResetChouseElementState();
	    
        // Under strong dream the chain is removed without a failure, a move or a flash.
        if(_isStrongDream)
            return;
        // Counts one failure even for an empty chain. The red bar only follows in Flow4Gameplay.
        actualDestroyCount = actualDestroyCount + 1;
        moveCount = moveCount + 1;

        _setRedBloom();

        if(FSM.GetCurrentState() == Flow4Gameplay.Instance) {
            GUIManager.SetRedBarSize(Flow4Gameplay.Instance.destroyCount, actualDestroyCount);
        }

        _ResetState();
    }


    void _DestroyAllElements() {
        foreach(FreeElement el in instance._element) {
            if(!el.isDestroy) {
                _toRemove.Add(el);
            }
        }
        foreach(FreeElement el in instance._toRemove) {
            el.DestroyWithParticle(false);
        }
        instance._toRemove.Clear();
    }

    void _DestroyAllElementsOnTime(float time) {
        foreach(FreeElement el in instance._element) {
            if(!el.isDestroy) {
                _toRemove.Add(el);
            }
        }
        foreach(FreeElement el in instance._toRemove) {
            el.DestroyOnTime(time, true);
        }
        instance._toRemove.Clear();
    }

    void _DestroyAllImmediately() {
        foreach(FreeElement el in instance._element) {
            // Destroys every non-null element, including those already being destroyed, and then
            // empties both lists at once.
            if(el != null)
                _toRemove.Add(el);
        }

        foreach(FreeElement el in instance._toRemove) {
            el.Destroy();
        }
        instance._toRemove.Clear();
        instance._element.Clear();
        instance._chousenElement.Clear();
    }

    void _DestroyElementOnLine(bool refreshGUI = true) {
        // A tap or a one-element line doesn't count and only resets the chain.
        if(instance._chousenElement.Count < 2) {
            instance._ResetChouseElementState();
        } else {
            // The combo is the chain length, so a chain of 5 elements gives 5.
            _combo = instance._chousenElement.Count;
            foreach(FreeElement el in instance._chousenElement) {
                if(!el.isDestroy) {
                    // Elements are marked to be destroyed when finished, with collision and input
                    // off, instead of being destroyed here.
                    el.IsLineDestroy = true;
                    el.isDestroy = true;
                    el.destroyWhenFinished = true;
                    el.collidable = false;
                    el.child.registerInput = false;
                }
            }
            // Counting has to happen before the reset below, which clears the chain and its type.
            if(refreshGUI) {
                _AddEndCountAndRefreshGUI();
            }
            // Read before the reset below empties the chain.
            _lastPosition = instance._chousenElement[instance._chousenElement.Count - 1].position;
            instance._ResetChouseElementState();
            _ResetState();
            moveCount = moveCount + 1;

            // Each of the first three levels advances its own tutorial steps after a successful
            // line.
            if(LevelManager.actualLevel == Utils.LEVEL.LEVEL_1) {
                tutorialLauncher.UpdateForTut(1, 2);
            } else if(LevelManager.actualLevel == Utils.LEVEL.LEVEL_2) {
                tutorialLauncher.UpdateForTut(1, 8);
            } else if(LevelManager.actualLevel == Utils.LEVEL.LEVEL_3) {
                tutorialLauncher.UpdateForTut(1, 6);
                tutorialLauncher.UpdateForTut(1, 9);
                Flow4Gameplay.Instance.StartManaTutorial();
            }
        }
    }

    void _AddOneToEndCountAndRefreshGUI(Utils.FREE_ELEMENT_TYPE endType) {
        // Counts a single element only in ClumpingElement games, and only when its type shares a
        // flag with the goal flags.
        if(_gameType == EndType.ClumpingElement && (endType & _endLType) != 0) {
            _actualCount = _actualCount + 1;
            GUIManager.SetBlueBarSize(Flow4Gameplay.Instance.countToEnd, _actualCount);
        }
    }

    void _AddDandelionEndCountAndRefreshGUI() {
        // Dandelions count whenever DANDELION is among the goal flags, whatever the game type.
        if((_endLType & Utils.FREE_ELEMENT_TYPE.DANDELION) != 0) {
            _actualCount = _actualCount + 1;
            GUIManager.SetBlueBarSize(Flow4Gameplay.Instance.countToEnd, _actualCount);
        }
    }

    void _AddEndCountAndRefreshGUI() {
        if(FSM.GetCurrentState() == Flow4Gameplay.Instance) {
            // Adds the whole chain when its type is a goal flag. With a goal of 40, 10 done and a
            // chain of 5, the count reaches 15 and the blue target becomes InverseLerp(40, 0, 15)
            // = 0.625. In FlowChallenge only the count changes.
            if((_endLType & _actualType) != 0) {
                _actualCount += instance._chousenElement.Count;
                GUIManager.SetBlueBarSize(Flow4Gameplay.Instance.countToEnd, _actualCount);
            }
        } else if(FSM.GetCurrentState() == FlowChallenge.Instance) {
            if((_endLType & _actualType) != 0) {
                _actualCount += instance._chousenElement.Count;
            }
        }
    }

    void _ResetState() {
        // Ends any chain by clearing the list, setting the type to EMPTY, turning the drawing
        // start flag off and unlocking GUI input.
        instance._chousenElement.Clear();
        _actualType = Utils.FREE_ELEMENT_TYPE.EMPTY;
        StateGPManager.SetStartCanDrawn(false);
        GUIManager.LockInputGUI(true);
    }

    void _AddOneToDestroyElementCount(bool flash = true) {
        // Strong dream ignores single failures.
        if(_isStrongDream)
            return;
        actualDestroyCount = actualDestroyCount + 1;
        if(FSM.GetCurrentState() == Flow4Gameplay.Instance) {
            GUIManager.SetRedBarSize(Flow4Gameplay.Instance.destroyCount, actualDestroyCount);
        }
        // Moves are counted here only in FlowChallenge.
        if(FSM.GetCurrentState() == FlowChallenge.Instance) {
            moveCount = moveCount + 1;
        }
        if(flash)
            _setRedBloom();
    }

    void _ResetRenderLine() {
    }

    void _BackroundAnimation(bool bgAnimation) {
        // Passing false sets up the tween values but leaves the tween stopped.
        _isBackroundAnimation = bgAnimation;

        // The tween starts from the current tint and heads for grey 0.4 over 1.5 s.
        fromValue = instance._background.tintColor;
        toValue = new Color(0.4f, 0.4f, 0.4f);
        _duration = 1.5f;
        _tweenTime = 0f;
    }

    void _ResetBackroundAnimation() {
        _isBackroundAnimation = false;
        // Stops any tween and restores full white.
        _background.tintColor = new Color(1f, 1f, 1f);
    }

    void _setRedBloom() {
        fadeManagerRed.FadeScreen();
        fadeManagerRed._FadeOut(0.3f);
    }

    public static void DarkenBackground() {
        // Jumps straight to the grey that the tween ends at.
        instance._background.tintColor = new Color(0.4f, 0.4f, 0.4f);
    }

    public static void StartCor(IEnumerator routine) {
        // Lets code without its own MonoBehaviour run coroutines on this object.
        instance.StartCoroutine(routine);
    }
}
