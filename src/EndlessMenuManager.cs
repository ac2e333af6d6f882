/*
 * Drives the endless-mode menu screen. In Start, the sprite buttons are registered, and their
 * press-and-release input goes to handlers. These open an immediate-mode GUI window, return to the
 * main menu layer, or load the shop scene. While requested is true, OnGUI fades the window in or
 * out, and DoWindow lays out labels and the Back and Play buttons as fractions of a W×H design
 * size. A GUI click starts a 0.4 s pulse timed by Update, which then runs the Close or Play
 * coroutine, and allowTouch blocks new clicks until that happens.
 */
using System.Collections;
using UnityEngine;

public class EndlessMenuManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and read by the static IsRenderingGUI property and by _Initialize, so only the
    /// last instance to wake is reachable this way.
    /// </summary>
    private static EndlessMenuManager _instance;
    public OTObject backButton;
    /// <summary>
    /// Design width and height; every GUI rect below is a fraction of these, e.g. TITLE_X 0.2 gives
    /// x = 0.2 × 640 = 128.
    /// </summary>
    public float W = 640;
    public float H = 960;

    /// <summary>
    /// Has no initializer, so the Back button sits at x = 0 unless the field is set in the
    /// Inspector.
    /// </summary>
    public float BACK_X;

    public float TITLE_X = 0.2f;
    public float TITLE_Y = .3f;
    public float TITLE_W = .6f;
    public float TITLE_H = .08f;

    public float TEXT_X = 0.2f;
    public float TEXT_Y = .4f;
    public float TEXT_W = .6f;
    public float TEXT_H = .3f;

    public float BACK_Y = 0.88f;
    public float BACK_W = 0.38f;
    public float BACK_H = 0.12f;

    /// <summary>
    /// The RL_* values place the Play button: x = 0.62 × 640 = 396.8, y = 0.88 × 960 = 844.8, 243.2
    /// wide and 115.2 tall.
    /// </summary>
    public float RL_X = 0.62f;
    public float RL_Y = 0.88f;
    public float RL_W = 0.38f;
    public float RL_H = 0.12f;

    public string gameText;
    public TextMesh score;

    public OTSprite wheel;
    public OTAnimatingSprite nightmare;

    private Color _textCol = new Color(200f / 255f, 241f / 255f, 1f, 1f);

    private static bool _isRenderingGUI;
    /// <summary>
    /// Set to 1 by play and 2 by shop, and reset to 0 by back and Close.
    /// </summary>
    int number = 0;
    private Rect rect;
    /// <summary>
    /// Animated copy of the clicked button's rect, drawn in place of the real rect while a click
    /// plays out.
    /// </summary>
    private Rect current = new Rect();
    /// <summary>
    /// Shared by all three sprite handlers: set on mouse down and cleared when a following mouse up
    /// acts.
    /// </summary>
    private bool touched;
    private bool requested;
    private Color color = new Color(1, 1, 1, 1);
    private Color buttonColor = new Color(1, 1, 1, 1);
    /// <summary>
    /// Counts up from 0 in Update after a GUI click; once it passes clickDuration (0.4 s), the
    /// click's action runs.
    /// </summary>
    private float clickTime = 0;
    private float clickDuration = .4f;
    private float lastProgress = 0;
    private bool playClicked;
    private bool backClicked;

    private bool fadingIn;
    private bool fadingOut;

    private float fadingTime;
    private float fadingDuration;

    public static bool acceptTouch = true;
    private bool allowTouch = true;

    void Start()
    {
        this._Initialize();
        this._InitializeButtons();
        this.score.text = PlayerStatInfo.GetScore(Utils.LEVEL.ENDLESS).ToString();
        this.score.renderer.material.color = _textCol;
        nightmare.PlayLoop("Idle");
    }

    protected void Update()
    {
        // Turns the wheel by a fixed step each frame, so its speed follows the frame rate.
        wheel.rotation -= 1;
        if (this.playClicked || this.backClicked)
        {
            this.clickTime += Time.deltaTime;
            var progress = this.clickTime / clickDuration;
            // Alpha dips to 0 at mid-click and comes back: progress 0 gives 1, 0.25 gives 0.5, 0.5
            // gives 0, and 0.75 gives 0.5.
            this.buttonColor.a = progress > .5f ? progress * 2f - 1f : 1f - progress * 2f;
            if (this.clickTime > this.clickDuration)
            {
                // Runs once per click because both flags are cleared right after, and reopening
                // allowTouch lets DoWindow accept a new click.
                this.ClickCallback();

                this.allowTouch = true;
                this.playClicked = false;
                this.backClicked = false;
            }

            this.lastProgress = progress;
        }
    }

    private void UpdateRect(Rect r)
    {
        this.current.Set(r.x, r.y, r.width, r.height);
        var progress = this.clickTime / this.clickDuration;
        // Bobs the button vertically: with H 960, progress 0.25 moves it down 2.4 units and
        // progress 0.75 moves it up 2.4 units.
        this.current.y -= progress <= .5f ? -.01f * this.H * progress : .01f * this.H * (1f - progress);
    }

    private void Click(Rect r)
    {
        if (PlayerStatInfo.IsSoundOn)
            MenuSounds.PlayClickSound();
        // Blocks further clicks until Update finishes this one, and resetting clickTime starts
        // both the pulse and the bob at progress 0.
        this.allowTouch = false;
        this.clickTime = 0;
        this.current.Set(r.x, r.y, r.width, r.height);
    }

    private void ClickCallback()
    {
        if (this.playClicked) StartCoroutine(Play());
        else if (this.backClicked) StartCoroutine(Close());
    }

    private void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Exposes the requested flag of the last-awoken instance; the sprite handlers return early
    /// while it is true, so the sprites ignore input while the window is open.
    /// </summary>
    public static bool IsRenderingGUI
    {
        get { return _instance.requested; }
        set { _instance.requested = value; }
    }

    public void OnInputBackButton(OTObject owner)
    {
        if (IsRenderingGUI) return;

        if (Input.GetMouseButtonDown(0))
        {
            this.touched = true;
        }

        if (Input.GetMouseButtonUp(0) && this.touched)
        {
            LevelManager.RevertTmpLevel();
            MainMenuManager.SpawnSparks();
            LayerManager.SwitchToLayer(LayerManager.MainMenuLayer);

            this.touched = false;
            this.number = 0;
        }
    }

    public void OnPlay(OTObject owner)
    {
        if (IsRenderingGUI) return;

        if (Input.GetMouseButtonDown(0))
        {
            this.touched = true;
        }

        if (Input.GetMouseButtonUp(0) && this.touched)
        {
            MainMenuManager.SpawnSparks();
            this.number = 1;
            StartCoroutine(Show());

            this.touched = false;
        }
    }

    public void OnShop(OTObject owner)
    {
        if (IsRenderingGUI) return;

        if (Input.GetMouseButtonDown(0))
        {
            this.touched = true;
        }

        if (Input.GetMouseButtonUp(0) && this.touched)
        {
            MainMenuManager.SpawnSparks();
            this.number = 2;
            StartCoroutine(Shop());

            this.touched = false;
        }
    }

    /// <summary>
    /// Opens the window after a 0.32 s delay, and OnGUI then raises its alpha over fadingDuration;
    /// the final wait gates nothing.
    /// </summary>
    public IEnumerator Show()
    {
        MainMenuManager.SpawnSparks();
        yield return new WaitForSeconds(.32f);
        this.requested = true;
        this.fadingIn = true;
        this.fadingDuration = .5f;

        yield return new WaitForSeconds(.5f);
    }

    /// <summary>
    /// Fades the window out for 0.5 s, then stops OnGUI from drawing it.
    /// </summary>
    public IEnumerator Close()
    {
        this.fadingOut = true;
        this.fadingDuration = .5f;

        yield return new WaitForSeconds(.5f);
        this.requested = false;
        this.number = 0;
    }


    /// <summary>
    /// Fades the window out while FadeManager brings its overlay to full alpha over the same 0.3 s,
    /// then sets the endless level and loads the Dreams scene.
    /// </summary>
    public IEnumerator Play()
    {
        FadeManager.FadeIn(.3f);
        this.fadingOut = true;
        this.fadingDuration = .3f;

        yield return new WaitForSeconds(.3f);
        this.requested = false;
        LevelManager.SetTmpLevel(Utils.LEVEL.ENDLESS);
        LevelInfo i = LevelManager.GetLevelInfo(LevelManager.actualLevel);
        LoadingManager.LoadScene("Dreams");
        MainMenuManager.switchToLayer = "EndlessLayer";
    }

    /// <summary>
    /// Uses the same delay and screen fade as Show and Play but loads the Shoop scene.
    /// </summary>
    public IEnumerator Shop()
    {
        MainMenuManager.SpawnSparks();
        yield return new WaitForSeconds(.32f);
        FadeManager.FadeIn(.3f);

        yield return new WaitForSeconds(.3f);
        this.requested = false;
        LoadingManager.LoadScene("Shoop");
        MainMenuManager.switchToLayer = "EndlessLayer";
        
    }

    public void OnGUI()
    {
        if (requested)
        {
            GUI.matrix = MainMenuManager.GUIMatrix;
            GUI.skin = MainMenuManager.Skin;

            this.rect.x = this.W * 0;
            this.rect.y = this.H * 0;
            this.rect.width = this.W * 1;
            this.rect.height = this.H * 1;


            // GUI.color is global state, so it is saved and restored around the window to leave
            // later GUI drawing unaffected.
            var tmpCol = GUI.color;

            if (fadingIn)
            {
                fadingTime += Time.deltaTime;
                
                // fadingTime goes back to 0 when a fade ends, so the next fade starts from alpha 0
                // when fading in or 1 when fading out.
                color.a = Mathf.Min(1, fadingTime / fadingDuration);
                if (fadingTime > fadingDuration)
                {
                    fadingIn = false;
                    fadingTime = 0;
                }
            }
            else if (fadingOut)
            {
                fadingTime += Time.deltaTime;
                
                color.a = Mathf.Max(0, 1- fadingTime / fadingDuration);
                if (fadingTime > fadingDuration)
                {
                    fadingOut = false;
                    fadingTime = 0;
                }
            }


            GUI.color = color;
            // The window covers the whole W×H design area, and its contents come from DoWindow.
            GUI.Window(0, this.rect, this.DoWindow, string.Empty);
            GUI.color = tmpCol;
        }
    }

    private void DoWindow(int windowId)
    {
        this.rect.x = this.W * this.TITLE_X;
        this.rect.y = this.H * this.TITLE_Y;
        this.rect.width = this.W * this.TITLE_W;
        this.rect.height = this.H * this.TITLE_H;
        GUI.Label(this.rect, "ENDLESS DREAM");

        this.rect.x = this.W * this.TEXT_X;
        this.rect.y = this.H * this.TEXT_Y;
        this.rect.width = this.W * this.TEXT_W;
        this.rect.height = this.H * this.TEXT_H;
        GUI.Label(this.rect, this.gameText);

        


        this.rect.x = this.W * this.BACK_X;
        this.rect.y = this.H * this.BACK_Y;
        this.rect.width = this.W * BACK_W;
        this.rect.height = this.H * this.BACK_H;
        
        // While the click plays out, the button is redrawn at the bobbing rect with the pulsing
        // alpha and its return value is ignored, so it cannot fire again.
        if (this.backClicked)
        {
            
            var tmpCol = GUI.color;
            GUI.color = this.buttonColor;
            this.UpdateRect(this.rect);
            GUI.Button(this.current, "Back", MainMenuManager.Options.lbBtnStyle);
            GUI.color = tmpCol;
        }
        else if (GUI.Button(this.rect, "Back", MainMenuManager.Options.lbBtnStyle) || Input.GetKey(KeyCode.Escape))
        {
            // Escape also counts as Back; allowTouch keeps a held key or a second press from
            // restarting the click.
            if (this.allowTouch)
            {
                this.Click(rect);
                this.backClicked = true;
            }
        }


        this.rect.x = this.W * this.RL_X;
        this.rect.y = this.H * this.RL_Y;
        this.rect.width = this.W * this.RL_W;
        this.rect.height = this.H * this.RL_H;
        if (this.playClicked)
        {

            var tmpCol = GUI.color;
            GUI.color = this.buttonColor;
            this.UpdateRect(this.rect);
            GUI.Button(this.current, "Play", MainMenuManager.Options.rbBtnStyle);
            GUI.color = tmpCol;
        }
        else if (GUI.Button(this.rect, "Play", MainMenuManager.Options.rbBtnStyle) && this.allowTouch)
        {
            // Click receives the real rect, and UpdateRect derives the animated rect from it each
            // frame.
            this.Click(rect);
            this.playClicked = true;
        }
    }

    private void _Initialize()
    {
        // Relies on Awake having already set _instance, which Unity does before Start.
        _instance.backButton.registerInput = true;
        _instance.backButton.onInput = OnInputBackButton;
    }

    private void _InitializeButtons()
    {
        // Both objects must exist in the scene, because GameObject.Find returns null otherwise and
        // GetComponent then throws.
        OTSprite play = GameObject.Find("PlayEndless").GetComponent<OTSprite>();
        play.registerInput = true;
        play.onInput = this.OnPlay;

        OTSprite shop = GameObject.Find("ShopEndless").GetComponent<OTSprite>();
        shop.registerInput = true;
        shop.onInput = this.OnShop;
    }
}
