/*
 * A scene singleton that game code reaches through static wrappers. The private instance getter
 * builds every HUD sprite on first use, so calls made before Start still find them. A bar change
 * only sets a target cutoff: Update eases the shown cutoff toward it each frame and writes it to
 * the bar material, while the Instant variants jump straight to the target. Shown state, shop mode
 * and the input lock are kept in fields and combined in _ShowSlots, which every change to them
 * goes through. Slot contents are saved as power-up types while minigames run and put back
 * afterwards, and the locked slot count is read from and written back to PlayerStatInfo.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds the bottom HUD sprites and the blue goal bar and red failure bar. Each bar is filled by
/// the alpha cutoff of its shader.
/// Bars move to a new size over time. The power-up slots hold the bought power-ups.
/// </summary>
public class GUIManager : MonoBehaviour {
    public OTSpriteSheet testSpriteSheet;

    public Texture blueBarImage;
    public Texture redBarImage;
    public Texture _okienka;

    OTFilledSprite _downHud;
    OTFilledSprite _emptyBarHud;
    OTAnimatingSprite _blueBar;
    OTAnimatingSprite _redBar;

    OTSpriteSheet sheet;
    OTAnimationFrameset frameset;

    bool _initialized = false;

    float blueBarSize = Screen.width / 2;

    public BoostPowerUpElement boost;
    private float size_screen = 1;

    public List<PowerUpSlot> powerUpSlots = new List<PowerUpSlot>();
    public float barSpeed = 1f;    // cutoff change per second of a moving bar

    /// <summary>
    /// These are the shown and target alpha cutoffs for each bar. They start equal at 1, so neither
    /// bar moves until a size is set.
    /// </summary>
    float _blueCutoff = 1, _blueTarget = 1, _redCutoff = 1, _redTarget = 1;
    /// <summary>
    /// The number of slots, counted from the end of the list, that are blocked.
    /// </summary>
    int _disActiveSlot;
    /// <summary>
    /// _isShoop hides the bars and the boost. _isInput false turns off power-up input but leaves
    /// the sprites visible.
    /// </summary>
    bool _isShown, _isShoop, _isInput = true;
    /// <summary>
    /// Holds one power-up type per slot index, with NONE for an empty slot; null means nothing is
    /// saved.
    /// </summary>
    List<Utils.POWER_UP_ELEMENT_TYPE> _savedSlots;

    private static GUIManager _instance = null;

    // Builds the HUD at first use, maybe before Start.
    private static GUIManager instance {
        // Awake must have run first, since _instance is null before then.
        get {
            if(!_instance.initialized)
                _instance._Initialize();
            return _instance;
        }
    }

    void Awake() {
        _instance = this;
    }

    void _Initialize() {
        // This is set before the steps below because they call the static wrappers, which go
        // through the instance getter and would otherwise start _Initialize again without end.
        initialized = true;
        InicializedDownHUD();
        SetDownHUD("HUD");

        InicializeBlueBar();
        SetBlueBar("bluebarhud");
        SetRedBar("sadasf");
        _InicializeSlots();
        // Everything starts hidden until ShowHUD reveals it.
        _HideHUD();
    }

    public bool initialized { get { return _initialized; } set { _initialized = value; } }

    public static void ShowHUD() {
        instance._ShowHUD();
    }

    public static void HideHUD() {
        instance._HideHUD();
    }

    public static void Initialize() {
        // This uses _instance directly, so it runs the whole setup again even if it already ran;
        // Start only calls it while initialized is false.
        _instance._Initialize();
    }

    public static void SetBlueBarSize(int countElement, int actualCount) {
        instance._SetBlueBarSize(countElement, actualCount);
    }

    public static void SetRedBarSize(int countElement, int actualCount) {
        instance._SetRedBarSize(countElement, actualCount);
    }

    public static void SetBlueBarSizeInstant(int countElement, int actualCount) {
        instance._SetBlueBarSizeInstant(countElement, actualCount);
    }
    public static void SetRedBarSizeInstant(int countElement, int actualCount) {
        instance._SetRedBarSizeInstant(countElement, actualCount);
    }
    /// <summary>
    /// True while the blue bar's shown cutoff has not yet reached its target.
    /// </summary>
    public static bool IsBlueBarChange { get { return instance._blueCutoff != instance._blueTarget; } }
    public static bool IsAnimating { get { return IsBlueBarChange || _instance._redCutoff != _instance._redTarget; } }
    public static List<PowerUpSlot> PowerUpSlots { get { return instance.powerUpSlots; } }

    // Locked slots, the last ones.
    public static int DisActiveSlot {
        get { return instance._disActiveSlot; }
        // Setting this reblocks the slots at once and clears any power-up in a newly blocked slot.
        // The value only reaches PlayerStatInfo through SaveSlotInfo.
        set { instance._disActiveSlot = value; instance._RefreshSlots(); }
    }

    public static void SaveSlotInfo() {
        // Persists the locked slot count; the DisActiveSlot setter alone does not.
        PlayerStatInfo.DisActiveSlot = instance._disActiveSlot;
    }

    public static void RestartPowerUp() {
        foreach(PowerUpSlot slot in instance.powerUpSlots)
            if(slot.PUpElement != null)
                slot.PUpElement.RestartPowerUp();
        // The boost sits outside powerUpSlots, so it is restarted on its own.
        instance.boost.RestartPowerUp();
        // A power-up cut short never frees the one-at-a-time gate itself.
        StateGPManager.CanUseBoost = true;
    }

    // Minigames and challenges are played without the bought power-ups.
    public static void PrepareSlotsForMinigame() {
        List<PowerUpSlot> slots = instance.powerUpSlots;
        // Types are saved only on the first call. A second call before the restore therefore can't
        // overwrite them with the NONE of the now empty slots.
        if(_instance._savedSlots == null)
            _instance._savedSlots = slots.ConvertAll(slot => slot.PUpElement != null ? slot.PUpElement.powerUpType : Utils.POWER_UP_ELEMENT_TYPE.NONE);
        foreach(PowerUpSlot slot in slots)
            slot.RemovePOwerUpElement();
    }

    public static void RestoreSlotsAfterMinigame() {
        if(instance._savedSlots == null)
            return;
        for(int i = 0; i < _instance.powerUpSlots.Count; i++)
            _instance.powerUpSlots[i].SetPowerUPOnSlot(_instance._savedSlots[i]);
        _instance._savedSlots = null;
        // The restored elements take the renderer and input state of the current shown, shop and
        // lock settings.
        _instance._ShowSlots(_instance._isShown);
    }

    // Takes the first free slot, or the first open one.
    public static void SetPowerUPFromBuyClick(MenuPowerUpItem item) {
        PowerUpSlot target = null;
        foreach(PowerUpSlot slot in instance.powerUpSlots) {
            // Returns without placing anything when a slot already holds the element the factory
            // gives for this item type.
            if(slot.PUpElement == PowerUpPrefabFactory.CreatePowerUp(item.itemType))
                return;
            // Keeps the first open slot, but swaps it for a later empty one while the kept slot is
            // filled. With slots [filled, empty, empty] the target is slot 1; with every open slot
            // filled it is slot 0, whose power-up is replaced.
            if(!slot.IsBlocked && (target == null || (!target.IsEmptySlot && slot.IsEmptySlot)))
                target = slot;
        }
        if(target != null)
            target.SetPowerUPOnSlot(item);
        // Tells the shop tutorial whether any open slot is still empty after the purchase.
        ShoopTutorial.instance.EmptySlot = _instance.powerUpSlots.Exists(slot => !slot.IsBlocked && slot.IsEmptySlot);
    }

    public static void ShoopMode() {
        ChangeGUIDownDrawtext("Shoop");
        ShowHUD();
    }
    // The shop draws no bars and no boost.
    public static void ChangeGUIDownDrawtext(string sceneName) {
        // Only the exact name "Shoop" sets shop mode, and any other name clears it. The change
        // takes effect at the next ShowHUD or input lock change.
        instance._isShoop = sceneName == "Shoop";
    }

    // false while a line is drawn, so dragging across the HUD fires no power-up.
    public static void LockInputGUI(bool isInput) {
        instance._isInput = isInput;
        // Reapplies the current visibility so the new input flag reaches the boost and the slots
        // at once.
        _instance._ShowSlots(_instance._isShown);
    }

    public static void ResetGUI() {
        PrepareSlotsForMinigame();
        // Dropping the saved types makes RestoreSlotsAfterMinigame return without refilling
        // anything.
        _instance._savedSlots = null;
        // InverseLerp(40, 0, 0) gives a cutoff of 1 on both bars, with no easing.
        _instance._SetBlueBarSizeInstant(40, 0);
        _instance._SetRedBarSizeInstant(40, 0);
    }

    public static void InicializedDownHUD() {
        instance._InicializedDownHUD();
    }

    public static void SetDownHUD(string hudName) {
        instance._SetDownHUD(hudName);
    }

    public static void InicializeBlueBar() {
        instance._InicializeBlueBar();
    }

    public static void SetBlueBar(string barName) {
        instance._SetBlueBar(barName);
    }

    public static void SetRedBar(string barName) {
        instance._SetRedBar(barName);
    }

    void Update() {
        // Runs every frame, shown or hidden, and rewrites both materials even when a bar is at
        // rest.
        _blueCutoff = _MoveBar(_blueBar, _blueCutoff, _blueTarget);
        _redCutoff = _MoveBar(_redBar, _redCutoff, _redTarget);
    }

    float _MoveBar(OTAnimatingSprite bar, float value, float target) {
        // With barSpeed 1 at 60 fps the step is about 0.017, so a move from 1 to 0.75 takes about
        // 0.25 s. Min and Max stop the value on the target instead of passing it.
        float step = barSpeed * Time.deltaTime;
        value = value < target ? Mathf.Min(value + step, target) : Mathf.Max(value - step, target);
        bar.renderer.material.SetFloat("_Cutoff", value);
        return value;
    }

    void Start() {
        // Skipped when an earlier static call has already built the HUD through the instance
        // getter.
        if(!initialized)
            Initialize();
    }

    void _ShowHUD() {
        _isShown = true;
        _downHud.gameObject.renderer.enabled = true;
        // In the shop only the down HUD and the slot power-ups appear.
        _blueBar.gameObject.renderer.enabled = !_isShoop;
        _redBar.gameObject.renderer.enabled = !_isShoop;
        _emptyBarHud.gameObject.renderer.enabled = !_isShoop;
        boost.gameObject.renderer.enabled = !_isShoop;
        _ShowSlots(true);
    }
    void _HideHUD() {
        _isShown = false;
        _downHud.gameObject.renderer.enabled = false;
        _blueBar.gameObject.renderer.enabled = false;
        _redBar.gameObject.renderer.enabled = false;
        _emptyBarHud.gameObject.renderer.enabled = false;
        boost.gameObject.renderer.enabled = false;
        _ShowSlots(false);
    }

    void _ShowSlots(bool show) {
        // The boost takes input only while shown, unlocked and outside the shop. Slot power-ups
        // ignore shop mode.
        boost.registerInput = show && _isInput && !_isShoop;
        foreach(PowerUpSlot slot in powerUpSlots) {
            // Empty slots have no element to show or hide.
            if(slot.PUpElement != null) {
                slot.PUpElement.gameObject.renderer.enabled = show;
                slot.PUpElement.registerInput = show && _isInput;
            }
        }
    }

    // Fills the open slots with the bought power-ups in order; the others, but any boost, leave the screen.
    void _InicializeSlots() {
        // The blocked flags must be set before filling, because the loop below skips blocked
        // slots.
        _disActiveSlot = PlayerStatInfo.DisActiveSlot;
        _RefreshSlots();
        int i = 0;
        foreach(PowerUp pUp in PlayerStatInfo.PowerUpInf.powersUp) {
            // Only unlocked, levelled, non-boost power-ups are placed, in list order and one per
            // slot. i advances only on a placement, so with 3 open slots a fourth such power-up
            // finds no slot.
            if(pUp.isUnlock && pUp.level != Utils.POWER_UP_LEVEL.NONE && pUp.type != Utils.POWER_UP_ELEMENT_TYPE.BOOST
                && i < powerUpSlots.Count && !powerUpSlots[i].IsBlocked)
                powerUpSlots[i++].SetPowerUPOnSlot(pUp.type);
        }
        // Elements left without a slot are deactivated, except the boost, which lives outside the
        // slots.
        foreach(PowerUpElement element in PowerUpElementStorage.powerUpElementLookup.Values)
            if(!(element is BoostPowerUpElement) && element.slot == null)
                element.gameObject.SetActiveRecursively(false);
    }

    void _RefreshSlots() {
        for(int i = 0; i < powerUpSlots.Count; i++)
            if(powerUpSlots[i].IsBlocked = i >= powerUpSlots.Count - _disActiveSlot)
                powerUpSlots[i].RemovePOwerUpElement();
    }

    void _InicializedDownHUD() {
        // Each sprite is created only once, and later calls keep the existing ones.
        if(_downHud == null) {
            _downHud = OT.CreateObject(OTObjectType.FilledSprite).GetComponent<OTFilledSprite>();
            _downHud.depth = -10;
            _downHud.scrollSpeed = new Vector2(0, 0);
        }

        if(_emptyBarHud == null) {
            _emptyBarHud = OT.CreateObject(OTObjectType.FilledSprite).GetComponent<OTFilledSprite>();
            _emptyBarHud.depth = -30;
            _emptyBarHud.scrollSpeed = new Vector2(0, 0);
        }
    }

    void _SetDownHUD(string bcName) {
        _downHud.registerInput = true;
        _downHud.image = AssetsManager.GetTexture(bcName);
        _downHud.materialReference = "downHUD";
        // Spans the screen width, at the image height divided by size_screen, which is 1.
        _downHud.size = new Vector2(Screen.width, _downHud.image.height / size_screen);
        _downHud.fillSize = new Vector2(Screen.width, _downHud.image.height / size_screen);
        // Centers the sprite half its height above the screen bottom, so its lower edge sits on
        // that bottom. With a screen height of 960 and an image 178 high, y = -480 + 89 = -391.
        _downHud.position = new Vector2(0, -(Screen.height / 2) + _downHud.image.height / size_screen / 2);
        // The _okienka frame uses the same bottom-aligned layout.
        _emptyBarHud.image = _okienka;
        _emptyBarHud.materialReference = "downHUD";
        _emptyBarHud.size = new Vector2(Screen.width, _okienka.height / size_screen);
        _emptyBarHud.fillSize = new Vector2(Screen.width, _okienka.height / size_screen);
        _emptyBarHud.position = new Vector2(0, -(Screen.height / 2) + _okienka.height / size_screen / 2);
    }

    void _InicializeBlueBar() {
    }

    void _SetBlueBar(string barName) {
        // Unity's bool test on the object means the bar is built only while it doesn't exist yet.
        if(!_blueBar) {
            // A single 640 by 178 frame. The sheet and frameset fields are overwritten when the
            // red bar is built.
            sheet = OT.CreateObject(OTObjectType.SpriteSheet).GetComponent<OTSpriteSheet>();
            sheet.texture = blueBarImage;
            sheet.framesXY = new Vector2(1, 1);
            sheet.sheetSize = new Vector2(640, 178);
            sheet.frameSize = new Vector2(640, 178);

            OTAnimation anim = OT.CreateObject(OTObjectType.Animation).GetComponent<OTAnimation>();
            frameset = new OTAnimationFrameset();
            frameset.container = sheet;
            frameset.startFrame = 0;
            frameset.endFrame = 1;
            anim.framesets = new OTAnimationFrameset[] { frameset };
            anim.duration = 0.95f;
            anim.name = "star-animation";

            _blueBar = OT.CreateObject(OTObjectType.AnimatingSprite).GetComponent<OTAnimatingSprite>();
            _blueBar.animation = anim;
            _blueBar.startAtRandomFrame = true;
            _blueBar.playOnStart = true;
            // The transparentCut material carries the _Cutoff value that _MoveBar writes.
            _blueBar.materialReference = "transparentCut";
            _blueBar.size = new Vector2(Screen.width, blueBarImage.height / size_screen);
            _blueBar.position = new Vector2(0, -(Screen.height / 2) + blueBarImage.height / size_screen / 2);
            _blueBar.depth = -22;

            // A target of 1 equals the starting cutoff, so the bar starts still.
            _SetBlueBarSize(40, 0);
        }
    }

    void _SetRedBar(string barName) {
        // Built the same way as the blue bar, but with the red texture.
        if(!_redBar) {
            sheet = OT.CreateObject(OTObjectType.SpriteSheet).GetComponent<OTSpriteSheet>();
            sheet.texture = redBarImage;
            sheet.framesXY = new Vector2(1, 1);
            sheet.sheetSize = new Vector2(640, 178);
            sheet.frameSize = new Vector2(640, 178);

            OTAnimation anim = OT.CreateObject(OTObjectType.Animation).GetComponent<OTAnimation>();
            frameset = new OTAnimationFrameset();
            frameset.container = sheet;
            frameset.startFrame = 0;
            frameset.endFrame = 1;
            anim.framesets = new OTAnimationFrameset[] { frameset };
            anim.duration = 0.95f;
            anim.name = "star-animation";

            _redBar = OT.CreateObject(OTObjectType.AnimatingSprite).GetComponent<OTAnimatingSprite>();
            _redBar.animation = anim;
            _redBar.startAtRandomFrame = true;
            _redBar.playOnStart = true;
            _redBar.materialReference = "transparentCut";
            _redBar.size = new Vector2(Screen.width, redBarImage.height / size_screen);
            _redBar.position = new Vector2(0, -(Screen.height / 2) + redBarImage.height / size_screen / 2);
            _redBar.depth = -22;

            _SetRedBarSize(40, 0);
        }
    }

    /// <summary>
    /// Caps the count at one below the goal, so the bar never goes fully empty. With a goal of 40
    /// and 10 done the cutoff is InverseLerp(40, 0, 10) = 0.75, and a count of 40 or more gives
    /// 0.025. A goal of 0 or less gives a cap of -1 or less and a cutoff from a degenerate range.
    /// Update moves the bar to this cutoff.
    /// </summary>
    void _SetRedBarSize(int countElement, int actualCount) {
        if(actualCount >= countElement) {
            actualCount = countElement - 1;
        }
        _redTarget = Mathf.InverseLerp(countElement, 0, actualCount);
    }

    /// <summary>
    /// Uses the same cap and mapping as _SetRedBarSize, but for the blue target.
    /// </summary>
    void _SetBlueBarSize(int countElement, int actualCount) {
        if(actualCount >= countElement) {
            actualCount = countElement - 1;
        }
        _blueTarget = Mathf.InverseLerp(countElement, 0, actualCount);
    }

    void _SetRedBarSizeInstant(int countElement, int actualCount) {
        _SetRedBarSize(countElement, actualCount);
        // Making the shown cutoff equal the target stops Update from easing, and IsAnimating turns
        // false.
        _redCutoff = _redTarget;
        // Written now so the change shows before the next Update.
        _redBar.renderer.material.SetFloat("_Cutoff", _redCutoff);
    }

    void _SetBlueBarSizeInstant(int countElement, int actualCount) {
        _SetBlueBarSize(countElement, actualCount);
        _blueCutoff = _blueTarget;
        _blueBar.renderer.material.SetFloat("_Cutoff", _blueCutoff);
    }
}
