/*
 * Base for the animated demos shown inside the tutorial screen. The constructor finds the finger,
 * HUD bars, glows, line and dummy under the screen sprite. It then calls SetText, BreakText,
 * InitElements and InitAnimations in that order, so subclass overrides run before any subclass
 * constructor body. Execute runs each frame to reapply the screen position, trace the finger with
 * the line renderer and swap orientation on the left arrow key. Smooth bar changes pass through
 * DummyScript, which can start coroutines. The tween's per-step values then feed _SetRedProgress
 * or _SetBlueProgress, which fill the bar and pulse its glow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Génération de la demo du tutoriel (ce n'est pas le tutoriel)
/// </summary>
public abstract class Tutorial
{
    public abstract void InitElements();

    public abstract void InitAnimations();

    public abstract void StopAnimations();

    public abstract void SetText();

    public TextMesh text;
    public OTSprite screen;
    public OTSprite borderPortrait;
    public OTSprite borderLandscape;
    public bool isLandscape;
    public OTSprite finger;
    public OTSprite fingerShadow;
    public OTSprite hud;
    public GameObject fingerParent;
    public GameObject dummy;
    public DummyScript dummyScript;
    public LineRenderer line;
    /// <summary>
    /// Only the alpha is used; it is copied to the red glow sprite.
    /// </summary>
    private UnityEngine.Color redGlowColor = new UnityEngine.Color(1, 1, 1, 0);
    public GUIBarTransparent _blueBar;
    public GUIBarRedTransparent _redBar;
    public OTSprite _blueBarGlow;
    public OTSprite _redBarGlow;
    private UnityEngine.Color blueGlowColor = new UnityEngine.Color(1, 1, 1, 0);
    /// <summary>
    /// Progress, start and target values are stored as 1 - fill, so a full bar is 0 and an empty
    /// one is 1.
    /// </summary>
    private float blueStart;
    private float redStart;
    private float blueProgress;
    private float redProgress;
    private float blueTarget;
    private float redTarget;
    public List<FreeElement> elements = new List<FreeElement>();
    public List<GameObject> objects = new List<GameObject>();
    public bool updateLine = false;
    private Color textCol = new Color(0.7843137254901961f, 0.9450980392156862f, 1f, 1f);
    public int lineLength = 0;
    /// <summary>
    /// Seconds between appended line points, so at most about 40 points per second.
    /// </summary>
    private float pointFreq = 0.025f;
    private Vector2 tl = new Vector2(), tr = new Vector2(), bl = new Vector2(), br = new Vector2();
    private float nextPointIn = 0f;

    /// <summary>
    /// Set by SetOrientation and consumed on the next Execute, which writes the same y position a
    /// second time.
    /// </summary>
    private bool fixPosition = false;

    /// <summary>
    /// Every child object is looked up by name, so each one must exist under the screen sprite, the
    /// FingerParent or the HUD.
    /// </summary>
    public Tutorial(TextMesh t, OTSprite s)
    {
        text = t;
        text.renderer.material.color = textCol;
        screen = s;
        borderPortrait = GameObject.Find("BorderPortrait").GetComponent<OTSprite>();
        borderLandscape = GameObject.Find("BorderLandscape").GetComponent<OTSprite>();
        line = s.GetComponent<LineRenderer>();
        fingerParent = Func.FindChild(s.gameObject, "FingerParent");
        dummy = Func.FindChild(s.gameObject, "dummy");
        dummyScript = dummy.GetComponent<DummyScript>();
        finger = Func.FindChild(fingerParent, "Finger").GetComponent<OTSprite>();
        fingerShadow = Func.FindChild(fingerParent, "FingerShadow").GetComponent<OTSprite>();
        hud = Func.FindChild(s.gameObject, "DownGUITut").GetComponent<OTSprite>();
        _blueBar = Func.FindChild(hud.gameObject, "BlueBarTut").GetComponent<GUIBarTransparent>();
        _blueBarGlow = Func.FindChild(hud.gameObject, "BlueBarGlowTut").GetComponent<OTSprite>();
        _redBar = Func.FindChild(hud.gameObject, "RedBarTut").GetComponent<GUIBarRedTransparent>();
        _redBarGlow = Func.FindChild(hud.gameObject, "RedBarGlowTut").GetComponent<OTSprite>();
        // Text is set before BreakText reflows it, and the elements exist before the animations
        // that use them.
        SetText();
        BreakText();
        InitElements();
        InitAnimations();
    }

    public virtual void Execute()
    {
        if (fixPosition)
            FixPosition();

        if (updateLine)
        {
            // nextPointIn starts at 0, so the first frame with updateLine set adds a point at
            // once.
            nextPointIn -= Time.deltaTime;
            if (nextPointIn <= 0f)
            {
                // The vertex count grows by one and the finger's position, with z fixed at -255,
                // is written to the last index.
                lineLength++;
                Vector3 vertex = finger.transform.position;
                vertex.z = -255;
                line.SetVertexCount(lineLength);
                line.SetPosition(lineLength - 1, vertex);
                nextPointIn = pointFreq;
            }
        }
        // The left arrow key flips between landscape and portrait layouts.
        if (Input.GetKeyUp(KeyCode.LeftArrow))
            SetOrientation(!isLandscape);
    }

    /// <summary>
    /// Both layouts show the game background, dimmed to 0.4 grey, with one border active. Landscape
    /// scales the screen to 0.86 x 0.8 at 30% of screen height and portrait to 0.7 x 0.59 at 14%.
    /// On a 1000 pixel tall screen that is y 300 or y 140.
    /// </summary>
    public void SetOrientation(bool landscape)
    {
        isLandscape = landscape;
        if (isLandscape)
        {
            borderLandscape.gameObject.SetActiveRecursively(true);
            screen.image = GameManager.GetBackground().image;
            screen.materialReference = "transparentAlpha";
            screen.tintColor = new Color(0.4f, 0.4f, 0.4f);
            screen.gameObject.transform.localScale = new Vector3(0.86f, 0.8f, 1);
            Vector2 pos = screen.position;
            pos.y = 0.3f * Screen.height;
            screen.position = pos;
            borderPortrait.gameObject.active = false;
        }
        else
        {
            borderPortrait.gameObject.SetActiveRecursively(true);
            screen.image = GameManager.GetBackground().image;
            screen.materialReference = "transparentAlpha";
            screen.tintColor = new Color(0.4f, 0.4f, 0.4f);
            screen.transform.localScale = new Vector3(0.7f, 0.59f, 1);
            Vector2 pos = screen.position;
            pos.y = 0.14f * Screen.height;
            screen.position = pos;
            borderLandscape.gameObject.active = false;
        }
        fixPosition = true;
    }

    public void FixPosition()
    {
        if (isLandscape)
        {
            Vector2 pos = screen.position;
            pos.y = 0.3f * Screen.height;
            screen.position = pos;
        }
        else
        {
            Vector2 pos = screen.position;
            pos.y = 0.14f * Screen.height;
            screen.position = pos;
        }
        fixPosition = false;
    }

    /// <summary>
    /// Both points are placed at 999999, far outside the view, and the tint is reset to white.
    /// </summary>
    public void ResetLine()
    {        
        line.SetVertexCount(2); 
        line.SetPosition(0, new Vector3(999999, 999999, 0));
        line.SetPosition(1, new Vector3(999999, 999999, 0));
        line.material.SetColor("_TintColor", Color.white);
    }

    public void Exit()
    {
        StopAnimations();
    }

    private void BreakText()
    {
        // Func.BreakText is given a width of 32 for the tutorial text.
        text.text = Func.BreakText(text.text, 32);
    }

    /// <summary>
    /// Tutorial is not a MonoBehaviour and cannot start coroutines itself, so the request goes to
    /// the DummyScript on dummy.
    /// </summary>
    public void SetRedBarSizeSmooth(float fill, float duration, float delay)
    {
        dummy.GetComponent<DummyScript>().SetRedBarSize(fill, duration, delay);
    }

    /// <summary>
    /// Stops any running tween and sets progress equal to target, so the next smooth change starts
    /// from this fill.
    /// </summary>
    public void SetRedBarSize(float fill)
    {
        iTween.StopByName(dummy, "redProgress");
        redProgress = 1f - fill;
        redTarget = redProgress;
        this._redBar.ChangeColdDown(fill, 1f);
    }

    public IEnumerator _SetRedBarSizeCor(float fill, float duration, float delay)
    {
        // If a tween was cut off before finishing, progress snaps to its old target so the new
        // tween starts where the last one was heading. Fill 0.3 gives target 0.7, and fill 1 gives
        // 0, which is raised to 0.005.
        iTween.StopByName(dummy, "redProgress");
        yield return new WaitForSeconds(0.1f);
        if (redProgress != redTarget)
            redProgress = redTarget;
        redStart = redProgress;
        redTarget = 1f - fill;
        redTarget = Mathf.Max(redTarget, 0.005f);
        iTween.ValueTo(dummy,
                iTween.Hash(
                "name", "redProgress",
                "from", redProgress,
                "to", redTarget,
                "time", duration,
                "delay", delay,
                "onupdate", "_SetRedProgress"));
    }

    public void SetBlueBarSizeSmooth(float fill, float duration, float delay)
    {
        dummy.GetComponent<DummyScript>().SetBlueBarSize(fill, duration, delay);
    }

    public void SetBlueBarSize(float fill)
    {
        iTween.StopByName(dummy, "blueProgress");
        blueProgress = 1f - fill;
        blueTarget = blueProgress;
        this._blueBar.ChangeColdDown(fill, 1f);
    }

    /// <summary>
    /// Mirrors _SetRedBarSizeCor for the blue bar, with the same 0.1 second wait and the 0.005
    /// floor on the target.
    /// </summary>
    public IEnumerator _SetBlueBarSizeCor(float fill, float duration, float delay)
    {
        iTween.StopByName(dummy, "blueProgress");
        yield return new WaitForSeconds(0.1f);
        if (blueProgress != blueTarget)
            blueProgress = blueTarget;
        blueStart = blueProgress;
        blueTarget = 1f - fill;
        blueTarget = Mathf.Max(blueTarget, 0.005f);
        iTween.ValueTo(dummy,
                iTween.Hash(
                "name", "blueProgress",
                "from", blueProgress,
                "to", blueTarget,
                "time", duration,
                "delay", delay,
                "onupdate", "_SetBlueProgress"));
    }

    /// <summary>
    /// Receives each tween step and shows fill as 1 - progress, so a progress of 0.7 draws a bar
    /// 30% full.
    /// </summary>
    public void _SetRedProgress(float progress)
    {
        redProgress = progress;
        this._redBar.ChangeColdDown(1f - redProgress, 1f);
        // val runs from 0 to 1 over the tween, and the glow follows a triangle that peaks at alpha
        // 1 when val is 0.5. For example, val 0.25 gives alpha 0.5. If the start and target are
        // equal, there is no glow.
        float val = redTarget == redStart ? 0 : (redProgress - redStart) / (redTarget - redStart);
        this.redGlowColor.a = (val > 0.5f ? (1.0f - val) : val) * 2;
        this._redBarGlow.alpha = redGlowColor.a;
    }

    /// <summary>
    /// Blue counterpart of _SetRedProgress: same inversion and same triangular glow pulse.
    /// </summary>
    public void _SetBlueProgress(float progress)
    {
        blueProgress = progress;
        this._blueBar.ChangeColdDown(1f - blueProgress, 1f);
        float val = blueTarget == blueStart ? 0 : (blueProgress - blueStart) / (blueTarget - blueStart);
        this.blueGlowColor.a = (val > 0.5f ? (1.0f - val) : val) * 2;
        this._blueBarGlow.alpha = blueGlowColor.a;
    }

    /// <summary>
    /// Hides the finger, the HUD bars and the traced line together.
    /// </summary>
    public void DisableAll()
    {
        fingerParent.SetActiveRecursively(false);
        hud.gameObject.SetActiveRecursively(false);
        line.enabled = false;
    }



    /// <summary>
    /// Empty hook that subclasses can override to receive tween values.
    /// </summary>
    public virtual void TutorialTweenUpdate(float val)
    {

    }
}
