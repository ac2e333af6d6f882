using UnityEngine;

/// <summary>
/// Builds the bottom HUD sprites and the blue goal bar and red failure bar. Each bar is filled by
/// the alpha cutoff of its shader.
/// </summary>
public class HUDManager : MonoBehaviour {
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

    /// <summary>
    /// Read when the object is created. This field is not used anywhere else in this class.
    /// </summary>
    float blueBarSize = Screen.width / 2;

    public BoostPowerUpElement boost;
    private float size_screen = 1;

    private static HUDManager instance = null;

    void Awake() {
        instance = this;
    }

    void _Initialize() {
        InicializedDownHUD();
        SetDownHUD("HUD");

        InicializeBlueBar();
        SetBlueBar("bluebarhud");
        // The bar name argument is ignored; the red bar always uses redBarImage.
        SetRedBar("sadasf");
        initialized = true;
    }

    public bool initialized { get { return _initialized; } set { _initialized = value; } }

    public static void ShowHUD() {
        instance._ShowHUD();
    }

    public static void HideHUD() {
        instance._HideHUD();
    }

    public static void Initialize() {
        instance._Initialize();
    }

    public static void SetBlueBarSize(int countElement, int actualCount) {
        instance._SetBlueBarSize(countElement, actualCount);
    }

    public static void SetRedBarSize(int countElement, int actualCount) {
        instance._SetRedBarSize(countElement, actualCount);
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
    }

    void Start() {
        if(!initialized)
            Initialize();
    }

    void _ShowHUD() {
        _downHud.gameObject.renderer.enabled = true;
        _blueBar.gameObject.renderer.enabled = true;
        _redBar.gameObject.renderer.enabled = true;
        _emptyBarHud.gameObject.renderer.enabled = true;
            boost.gameObject.renderer.enabled = true;
            boost.registerInput = true;
    }
    void _HideHUD() {
        _downHud.gameObject.renderer.enabled = false;
        _blueBar.gameObject.renderer.enabled = false;
        _redBar.gameObject.renderer.enabled = false;
        _emptyBarHud.gameObject.renderer.enabled = false;
        boost.gameObject.renderer.enabled = false;
        boost.registerInput = false;
    }

    void _InicializedDownHUD() {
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
        _downHud.size = new Vector2(Screen.width, _downHud.image.height / size_screen);
        _downHud.fillSize = new Vector2(Screen.width, _downHud.image.height / size_screen);
        _downHud.position = new Vector2(0, -(Screen.height / 2) + _downHud.image.height / size_screen / 2);
        _emptyBarHud.image = _okienka;
        _emptyBarHud.materialReference = "downHUD";
        _emptyBarHud.size = new Vector2(Screen.width, _okienka.height / size_screen);
        _emptyBarHud.fillSize = new Vector2(Screen.width, _okienka.height / size_screen);
        _emptyBarHud.position = new Vector2(0, -(Screen.height / 2) + _okienka.height / size_screen / 2);
    }

    void _InicializeBlueBar() {
    }

    void _SetBlueBar(string barName) {
        // Builds the sprite only once. Later calls keep the existing bar and its current fill.
        if(!_blueBar) {
            sheet = OT.CreateObject(OTObjectType.SpriteSheet).GetComponent<OTSpriteSheet>();
            sheet.texture = blueBarImage;
            sheet.framesXY = new Vector2(1, 1);
            // Sheet and frame sizes assume a 640x178 bar texture with a single frame.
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
            _blueBar.materialReference = "transparentCut";
            _blueBar.size = new Vector2(Screen.width, blueBarImage.height / size_screen);
            _blueBar.position = new Vector2(0, -(Screen.height / 2) + blueBarImage.height / size_screen / 2);
            _blueBar.depth = -22;

            _SetBlueBarSize(40, 0);
        }
    }

    void _SetRedBar(string barName) {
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
    /// </summary>
    void _SetRedBarSize(int countElement, int actualCount) {
        if(actualCount >= countElement) {
            actualCount = countElement - 1;
        }
        _redBar.renderer.material.SetFloat("_Cutoff", Mathf.InverseLerp(countElement, 0, actualCount));
    }

    void _SetBlueBarSize(int countElement, int actualCount) {
        if(actualCount >= countElement) {
            actualCount = countElement - 1;
        }
        _blueBar.renderer.material.SetFloat("_Cutoff", Mathf.InverseLerp(countElement, 0, actualCount));
    }
}
