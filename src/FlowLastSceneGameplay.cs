/*
 * Closing-scene sequence run as a small state machine inside one game-manager state. Enter turns
 * on blur, shows the final background, looks up named scene objects and hides the clock, black
 * screen and info text. It then unlocks images 22 to 26, sets the level back to the first one,
 * saves, and arms START. Execute runs one handler per frame for the current step. Tapping a door
 * plays a three-frame door animation, then the scene dims and shows the clock and shakes for three
 * seconds. It shakes while fading to black, shows two info texts that each wait for a tap, and
 * loads the main menu. Exit restores tints, position and helper-text scale.
 */
using UnityEngine;

public sealed class FlowLastSceneGameplay : FSMState<GameManager>
{
    private static readonly FlowLastSceneGameplay instance = new FlowLastSceneGameplay();

    private OTFilledSprite _lastSceneBackground;
    private OTSprite _blueDor;
    private OTSprite _redDor;
    private OTAnimatingSprite _clock;
    private OTSprite _blackScreen;

    private OTAnimatingSprite _animClock;

    private bool _startRedDorAnimation = false;
    private bool _startBlueDorAnimation = false;

    private float _deltaTime = 0.0f;
    private float _actualTime = 0.0f;
    private int actualImage = 0;

    /// <summary>
    /// Current step of the sequence; Execute dispatches on it once per frame.
    /// </summary>
    private ANIMATION_STATE state;

    public enum ANIMATION_STATE
    {
        NONE = 0,
        RED_DOR_START,
        BLUE_DOR_START,
        LOCK_INPUT,
        SHOW_CLOCK,
        EXIT,
        CLOCK_ANIMATION,
        INFO1,
        INFO2,
        DARK_SCREEN,
        START
    }

    /// <summary>
    /// Seconds that each door frame stays on screen; the door handlers compare elapsed time against
    /// multiples of it.
    /// </summary>
    private float _duration = 1.0f;
    private TextMesh _infoTxt;
    private string InfoTxt1 = string.Empty;
    private string InfoTxt2 = string.Empty;
    /// <summary>
    /// Background position captured in Enter. The shake offsets from it and Exit puts it back.
    /// </summary>
    private Vector3 lastSceneorginalPosition = new Vector3();
    /// <summary>
    /// shakeUp sets whether jiggleAmt grows or shrinks with frame time; it flips when jiggleAmt
    /// passes ±0.02.
    /// </summary>
    bool shakeUp = true;
    private float _blackScreenDuration = 2.5f;
    OTEaseLinear _easeLinear = new OTEaseLinear();
    private bool cantouch = false;
    private float imageTime = 0.0f;
    private Vector3 origScale = new Vector3();
    public TextMesh helperText = null;
    private float jiggleAmt = 0.0f;
    /// <summary>
    /// Pale blue used for the info text and as the helper-text color, whose alpha is animated.
    /// </summary>
    private Color textCol = new Color(200.0f / 255.0f, 240.0f / 255.0f, 1.0f);
    private FlowLastSceneGameplay() { }
    static FlowLastSceneGameplay() { }

    public static FlowLastSceneGameplay Instance
        {
            get
            {
                return instance;
            }
        }
    public override void Enter(GameManager gManager)
    {
        GameManager.instance.mblure.enabled = true;
        if (_lastSceneBackground == null)
        {
            _lastSceneBackground = GameManager.instance.lastSceneBackground;
        }

        _lastSceneBackground.gameObject.SetActiveRecursively(true);

        // These lookups need objects with exactly these names in the loaded scene; GameObject.Find
        // returns null otherwise.
        _blueDor = GameObject.Find("BlueDor").GetComponent<OTSprite>();
        _redDor = GameObject.Find("RedDor").GetComponent<OTSprite>();
        _clock = GameObject.Find("Clock").GetComponent<OTAnimatingSprite>();
        _blackScreen = GameObject.Find("BlackScreen").GetComponent<OTSprite>();
        _infoTxt = GameObject.Find("EndGameInfoTxt").GetComponent<TextMesh>();
        InfoTxt1 = GameObject.Find("text1").GetComponent<TextMesh>().text;
        InfoTxt2 = GameObject.Find("text2").GetComponent<TextMesh>().text;
        
        _animClock = GameObject.Find("ClockFreeElement").GetComponent<OTAnimatingSprite>();
        

        // Clock, black screen and info text start hidden and are revealed later by ShowClock,
        // ClockAnimation and DarkScreen.
        _clock.gameObject.SetActiveRecursively(false);
        _blackScreen.alpha = 0.0f;
        _blackScreen.gameObject.SetActiveRecursively(false);

        _infoTxt.gameObject.SetActiveRecursively(false);


        _deltaTime = 0.0f;
        _duration = 1.0f;
        // The timer starts at one full duration, so the first door frame shows on the first update
        // after a tap. Frame two follows about 1 s later, frame three after about 2 s, and the
        // clock after about 3 s.
        _actualTime = _duration;
        actualImage = 0;
        shakeUp = true;
        OTObject lastSceneBackground = GameManager.instance.lastSceneBackground;
        helperText = GameObject.Find("helperText").GetComponent<TextMesh>();
        helperText.renderer.enabled = false;
        // Centered horizontally on the background, size.y / 2.5 below its center, shown at half
        // its scene scale until Exit or ExitFromState restores it.
        helperText.transform.position = new Vector3(lastSceneBackground.position.x, lastSceneBackground.position.y - lastSceneBackground.size.y / 2.5f, helperText.transform.position.z);
        origScale = helperText.transform.localScale;
        helperText.transform.localScale = new Vector3(origScale.x / 2, origScale.y / 2, origScale.z / 2);

        cantouch = false;
        imageTime = 0.0f;
        ElementCache.ClearCache();
        lastSceneorginalPosition = _lastSceneBackground.transform.position;

		PlayerStatInfo.UnlockImage(22);
        PlayerStatInfo.UnlockImage(23);
        PlayerStatInfo.UnlockImage(24);
        PlayerStatInfo.UnlockImage(25);
        PlayerStatInfo.UnlockImage(26);

        // The save comes after the image unlocks and the level reset, so both go into the stored
        // stats.
        LevelManager.actualLevel = Utils.LEVEL.LEVEL_1;
        Utils.ResetGame();
        
        PlayerStatInfo.SaveStatInfo();
        state = ANIMATION_STATE.START;
    }

    public override void Execute(GameManager gManager)
    {
        switch (state)
        {
            case ANIMATION_STATE.START: StartInput(); break;
            case ANIMATION_STATE.NONE: break;
            case ANIMATION_STATE.BLUE_DOR_START: BlueDorStart(); break;
            case ANIMATION_STATE.RED_DOR_START: RedDorStart(); break;
            case ANIMATION_STATE.LOCK_INPUT: LockInput(); break;
            case ANIMATION_STATE.SHOW_CLOCK: ShowClock(); break;
            case ANIMATION_STATE.EXIT: ExitFromState(); break;
            case ANIMATION_STATE.CLOCK_ANIMATION: ClockAnimation(); break;
            case ANIMATION_STATE.INFO1: Info1(); break;
            case ANIMATION_STATE.INFO2: Info2(); break;
            case ANIMATION_STATE.DARK_SCREEN: DarkScreen(); break;
        }
    }
    /// <summary>
    /// Runs once. It enables taps on both doors, wires their handlers and parks the state at NONE,
    /// so nothing happens until a door is tapped.
    /// </summary>
    public void StartInput()
    {
        _redDor.registerInput = true;
        _blueDor.registerInput = true;

        _blueDor.onInput = OnInputBlueDor;
        _redDor.onInput = OnInputRedDor;
        state = ANIMATION_STATE.NONE;
    }

    /// <summary>
    /// Each actualImage guard assigns a frame's image only once per time window instead of every
    /// frame. Past four durations the sequence moves to the clock.
    /// </summary>
    public void BlueDorStart()
        {
            _deltaTime = Time.deltaTime;
            _actualTime += _deltaTime;

            if (_actualTime > _duration && _actualTime < _duration * 2 && actualImage != 1)
            {
                actualImage = 1;
                _lastSceneBackground.image = AssetsManager.instance.blueDor01;
            }
            if (_actualTime > _duration * 2 && _actualTime < _duration * 3 && actualImage != 2)
            {
                actualImage = 2;
                _lastSceneBackground.image = AssetsManager.instance.blueDor02;
            }
            if (_actualTime > _duration * 3 && _actualTime < _duration * 4 && actualImage != 3)
            {
                actualImage = 3;
                _lastSceneBackground.image = AssetsManager.instance.blueDor03;
            }
            if (_actualTime > _duration * 4)
            {
                state = ANIMATION_STATE.SHOW_CLOCK;
            }
        }

    /// <summary>
    /// Mirrors BlueDorStart with the red door images.
    /// </summary>
    public void RedDorStart()
        {
            _deltaTime = Time.deltaTime;
            _actualTime += _deltaTime;

            if (_actualTime > _duration && _actualTime < _duration * 2 && actualImage != 1)
            {
                actualImage = 1;
                _lastSceneBackground.image = AssetsManager.instance.redDor01;
            }
            if (_actualTime > _duration * 2 && _actualTime < _duration * 3 && actualImage != 2)
            {
                actualImage = 2;
                _lastSceneBackground.image = AssetsManager.instance.redDor02;
            }
            if (_actualTime > _duration * 3 && _actualTime < _duration * 4 && actualImage != 3)
            {
                actualImage = 3;
                _lastSceneBackground.image = AssetsManager.instance.redDor03;
            }
            if (_actualTime > _duration * 4)
            {
                state = ANIMATION_STATE.SHOW_CLOCK;
            }
        }

    /// <summary>
    /// Disables taps on both doors so a second tap cannot restart the door animation.
    /// </summary>
    public void LockInput()
        {
            _redDor.registerInput = false;
            _blueDor.registerInput = false;
        }

    /// <summary>
    /// Runs for a single frame. It dims the background and clock to 15% tint, reveals the clock,
    /// zeroes the timer, plays the sound and hides the game background, then moves on to the shake.
    /// </summary>
    public void ShowClock()
        {
          
            _lastSceneBackground.tintColor = new Color(0.15f, 0.15f, 0.15f);
            _animClock.tintColor = new Color(0.15f, 0.15f, 0.15f);
            _clock.gameObject.SetActiveRecursively(true);
            _actualTime = 0.0f;
            state = ANIMATION_STATE.CLOCK_ANIMATION;
            AudioManager.Instance.PlaySound(AudioManager.SOUND_PLAY.BUDZIK, false);
            GameManager.GetBackground().gameObject.renderer.enabled = false;
        }

    public void ClockAnimation()
        {
            _deltaTime = Time.deltaTime;
            _actualTime += _deltaTime;

            // Starting from zero, the background jumps to (+10, -10) once jiggleAmt passes 0.02.
            // It jumps back to (-10, +10) after 0.04 s more of accumulated time, and so on.
            if (shakeUp)
                jiggleAmt += _deltaTime;
            else
                jiggleAmt -= _deltaTime;
            if (jiggleAmt > 0.02f)
            {
                Vector3 posz = lastSceneorginalPosition;
                posz.y += -10f;
                posz.x += 10f;
                _lastSceneBackground.transform.position = posz   ;
                shakeUp = false;
            }
            else if (jiggleAmt < -0.02f)
            {
                Vector3 posz = lastSceneorginalPosition;
                posz.y += 10f;
                posz.x += -10f;
                _lastSceneBackground.transform.position = posz;
                shakeUp = true;
            }
            // After 3 s the black screen is switched on at alpha 0 and the timer restarts for the
            // fade.
            if (_actualTime > 3)
            {
                _blackScreen.gameObject.SetActiveRecursively(true);
                _blackScreen.alpha = 0.0f;
                
                state = ANIMATION_STATE.DARK_SCREEN;
                _lastSceneBackground.transform.position = Vector2.zero;
                _actualTime = 0.0f;
            }
        }

    public void DarkScreen()
    {
        _deltaTime = Time.deltaTime;
        _actualTime += _deltaTime;
        if (shakeUp)
            jiggleAmt += _deltaTime;
        else
            jiggleAmt -= _deltaTime;
        if (jiggleAmt > 0.02f)
        {
            Vector3 posz = lastSceneorginalPosition;
            posz.y += -10f;
            posz.x += 10f;
            _lastSceneBackground.transform.position = posz;
            shakeUp = false;
        }
        else if (jiggleAmt < -0.02f)
        {
            Vector3 posz = lastSceneorginalPosition;
            posz.y += 10f;
            posz.x += -10f;
            _lastSceneBackground.transform.position = posz;
            shakeUp = true;
        }
        
        // The black screen's alpha eases linearly from 0 toward 1 over _blackScreenDuration while
        // the shake continues.
        if (_actualTime < _blackScreenDuration)
        {
            _blackScreen.alpha = _easeLinear.ease(_actualTime, 0, 1, _blackScreenDuration);
        }
        else
        {
            // When the fade is done, the info text appears in the pale blue color and the
            // background is set to the origin before the first info step.
            _infoTxt.gameObject.SetActiveRecursively(true);
            _infoTxt.renderer.material.color = new Color(
                200.0f / 255.0f,
                240.0f / 255.0f,
                1.0f);
            _lastSceneBackground.transform.position = Vector2.zero;
            state = ANIMATION_STATE.INFO1;
        }
    }

    /// <summary>
    /// While imageTime is non-negative it counts up. Taps are accepted after 0.5 s, and at 1.5 s
    /// imageTime is set to -1 to switch to the second phase. In that phase the helper text fades in
    /// at 2 alpha per second, so it is fully visible 0.5 s later.
    /// </summary>
    public void Info1()
    {
        _infoTxt.text = InfoTxt1;
        if (imageTime >= 0.0f)
        {
            imageTime += Time.deltaTime;
            cantouch = imageTime > 0.5f;

            if (imageTime > 1.5f)
            {
                imageTime = -1.0f;
                textCol.a = 0.0f;
                helperText.renderer.material.color = textCol;
                helperText.renderer.enabled = true;
                helperText.text = "Tap to continue";
            }
        }
        else
        {
            textCol.a = Mathf.Min(1.0f, textCol.a + Time.deltaTime * 2.0f);
            helperText.renderer.material.color = textCol;
            cantouch = true;
        }
       
        // A tap moves to the second text and zeroes imageTime, so Info2 restarts its own 0.5 s tap
        // delay.
        if (Input.GetMouseButton(0) && cantouch)
        {
            state = ANIMATION_STATE.INFO2;
            _lastSceneBackground.transform.position = Vector2.zero;
            imageTime = 0.0f;
            textCol.a = 0.0f;
            helperText.renderer.material.color = textCol;
            helperText.renderer.enabled = false;            
        }
    }

    /// <summary>
    /// Same timing as Info1; a tap here leads to EXIT.
    /// </summary>
    public void Info2()
    {
        _infoTxt.text = InfoTxt2;
        if (imageTime >= 0.0f)
        {
            imageTime += Time.deltaTime;
            cantouch = imageTime > 0.5f;

            if (imageTime > 1.5f)
            {
                imageTime = -1.0f;
                textCol.a = 0.0f;
                helperText.renderer.material.color = textCol;
                helperText.renderer.enabled = true;
                helperText.text = "Tap to continue";
            }
        }
        else
        {
            textCol.a = Mathf.Min(1.0f, textCol.a + Time.deltaTime * 2.0f);
            helperText.renderer.material.color = textCol;
            cantouch = true;
        }

        // Info2 recomputes cantouch from its reset timer before testing the button, so a press
        // held over from Info1 cannot skip this text in its first 0.5 s.
        if (Input.GetMouseButton(0) && cantouch)
        {
            state = ANIMATION_STATE.EXIT;
            imageTime = 0.0f;
            textCol.a = 0.0f;
            helperText.renderer.material.color = textCol;
            helperText.renderer.enabled = false;
        }
    }

    /// <summary>
    /// Puts the helper text back to full scale, hides it and loads the main menu scene.
    /// </summary>
    public void ExitFromState()
        {
            helperText.transform.localScale = origScale;
            helperText.renderer.enabled = false;
            LoadingManager.LoadScene("MainMenu");
        }

    /// <summary>
    /// Both door handlers lock door input, play the door sound and pick which door's frame sequence
    /// Execute runs next.
    /// </summary>
    public void OnInputBlueDor(OTObject owner)
        {
            LockInput();
            AudioManager.Instance.PlaySound(AudioManager.SOUND_PLAY.OTWARCIE_DRZWI, false);
            state = ANIMATION_STATE.BLUE_DOR_START;
        }

    public void OnInputRedDor(OTObject owner)
        {
            LockInput();
            AudioManager.Instance.PlaySound(AudioManager.SOUND_PLAY.OTWARCIE_DRZWI, false);
            state = ANIMATION_STATE.RED_DOR_START;
        }

    /// <summary>
    /// Resets tints to 0.5 grey, hides the background, and puts the helper-text scale and the
    /// background position back as they were found in Enter.
    /// </summary>
    public override void Exit(GameManager gManager)
        {
            _lastSceneBackground.tintColor = new Color(0.5f, 0.5f, 0.5f);
            _animClock.tintColor = new Color(0.5f, 0.5f, 0.5f);
            _lastSceneBackground.gameObject.SetActiveRecursively(false);
            helperText.transform.localScale = origScale;
            helperText.renderer.enabled = false;
            _lastSceneBackground.transform.position = lastSceneorginalPosition;
        }
}
