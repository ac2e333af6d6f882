/*
 * Turns pointer input into strokes on a small pool of Line objects and passes game events on to
 * them. Awake publishes the static instance; Start builds the pool when the inspector list is
 * empty, scales the particle effects to the screen, picks the first idle line, and then sets mana
 * unlock on every pooled line. Update polls input on a fixed interval. While the button or a touch
 * is held and drawing is allowed, each poll adds a point to the current line; on release, the
 * chain length decides whether the chosen pieces are destroyed or the selection is cancelled, and
 * the line's shrink animation starts. Pause and mana settings go to every pooled line, while
 * colour and destroy calls act only on the current line, which is switched from outside through
 * CheckAndSetActualLine.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Singleton that reads touch input, hands out a free Line from the pool, and forwards colour, mana
/// and destruction calls to the lines. The static members require Awake to have run.
/// </summary>
public class LineManager : MonoBehaviour
{
    public List<Line> lineRendererList;
    public GameObject SoulLine;
    public GameObject SoulLine2;
    public GameObject GoldLine;
    public GameObject PurpureLine;
     public GameObject destroyLineParticle;
     public GameObject goodDestroyParticle;
    public GameObject badDestroyParticle;
    public GameObject manaPoint;
    public ParticleEmitter LeafEmiter;
    public ParticleEmitter BlastEmiter;

    private const float TIMEDURATIONPOINT = 0.02f;
    private float _timeActualDuration = 0;
    private bool _inicialize = false;
    private bool _isDrawn;
    private bool _canResetLines = false;
    private bool _isPaused = false;
    private bool _noLines = false;
    private bool _CanDrawLine = true;
    private bool _startDrawing = true;
    private bool _isEmit = false;
    private int _lineCount = 0;
    private int _actualLineIndex = 0;
    private int _nextIndex = 0;
    private int _indexQuequ = 0;
    private Line _actualLine;
    private Color _color1 = Color.red;
    private Color _color2 = Color.red;

    public static LineManager instance = null;

    void Awake()
    {
        // Each Awake overwrites this reference, so if more than one manager exists, the last one
        // to wake receives every static call.
        instance = this;
    }

    void Start()
    {
        if (!_inicialize)
        {
            this._Inicialize();
        }
        // Mana is unlocked when the player has earned it, and always in mini-game, endless and
        // challenge modes. This runs after _Inicialize, so lines created there also receive the
        // flag.
        LineManager.UnlockManaOnLine(PlayerStatInfo.IsManaUnlock || LevelManager.isMiniGame || LevelManager.isEndless || LevelManager.isChallenge);
    }


    /// <summary>
    /// Checks touch about every 0.02 s rather than every frame, which limits how often line points
    /// are sampled.
    /// </summary>
    void Update()
    {
        this._timeActualDuration += Time.deltaTime;
        // The check uses > and the accumulator is reset to zero rather than reduced, so leftover
        // time is dropped. At 60 fps (about 0.0167 s per frame), input is polled every second
        // frame, roughly every 0.033 s.
        if (this._timeActualDuration > TIMEDURATIONPOINT)
        {
                if (!_isPaused)
                {

                    this.CheckOfTouches();
                }
            this._timeActualDuration = 0;

        }
    }


    public static void ResetRenderLine()
    {
        instance._ResetRenderLine();
    }
    public static Color Color1
    {
        get { return instance._color1; }
    }

    public static GameObject GoodDestroyParticle
    {
        get { return instance.goodDestroyParticle; } 
    }

    public static GameObject BadDestroyparticle
    {
        get { return instance.badDestroyParticle; }
        set { instance.badDestroyParticle = value; }
    }
    public static GameObject ManaPoint
    {
        get { return instance.manaPoint; }
    }
    public static void SetFreeElementToPointLine(FreeElement element)
    {
        instance._SetFreeElementToPointLine(element);
    }

    public static Line ActualLine
    {
        get { return instance._actualLine; }
    }
    public static void DestroyImmediately()
    {
        instance._DestroyImmediately();
    }

    public static void DestroyOnNightmareTouch()
    {
        instance._DestroyOnNightmareTouch();
    }

    public static void DestroyImmediatelyAllLine(bool isMesh = true)
    {
          instance._DestroyImmediatelyAllLine(isMesh);
    }

    public static void SetLineColor(Color color1, Color color2)
    {
        instance._SetLineColor(color1, color2);
    }

    public static void SetBlastEmiterColor(Color color)
    {
        instance._SetBlastEmiterColor(color);
    }

    public static void CheckAndSetActualLine()
    {
        instance._CheckAndSetActualLine();
    }
    public void CreateLine()
    {

    }


    public static void SetDestroyElementColor(Color color)
    {
        instance._SetDestroyElementColor(color);
    }

    public static void SetDestroyLineColor(Color color)
    {
        instance._SetDestroyLineColor(color);
    }
    public static void SetBadDestroyElementColor(Color color)
    {
        instance._SetBadDestroyElementColor(color);
    }
    public void CheckOfTouches()
    {
        if (Input.GetMouseButton(0) || Input.touchCount > 0)
        {
            // When drawing is blocked while the button is held, the code falls through. The
            // release block is then skipped because button 0 is still down, so the only effect is
            // that emission is switched off at the end.
            if (_CanDrawLine && StateGPManager.CanDrawn() && StateGPManager.StartCanDrawn())
            {
                _isDrawn = true;
                // _isEmit is never set to true in the code shown, so emission restarts on every
                // drawing tick.
                if(!_isEmit)
                {
                    BlastEmiter.emit = true;
                }
                // Each poll can add one or several interpolated points to the line, and the leaf
                // emitter is moved to the returned touch point so it follows the finger.
                Vector3 pos = this._actualLine.CreatePoint();
                LeafEmiter.gameObject.transform.position = pos;
                return;
             }
        }
        // Release is detected with the mouse button only; on devices where touches do not register
        // as mouse button 0, this fires while a finger is still down.
        if (Input.GetMouseButton(0) == false)
        {
            if (_isDrawn)
            {
                // Clearing the flag first makes release handling run once per stroke. Later polls
                // with the button up only reach the emitter shutdown.
                _isDrawn = false;
                _startDrawing = true;
                int count = GameManager.GetChousenListElement().Count;
                // Two or more chosen pieces count as a valid chain and are destroyed; otherwise
                // the selection is cancelled and the line only shrinks.
                if (count > 1)
                {
                    // The pieces are destroyed before the animation starts. The count becomes the
                    // line's piece total, which decides which pieces get a +15 award as the line
                    // shrinks. For example, with 3 pieces, the first two award +15 at their own
                    // points and the last is rewarded near the end of the line.
                    GameManager.DestroyElementOnLine(true);
                    _actualLine.DestroyAnimationLine(true, count);
                }
                else
                {
                    GameManager.ResetChouseElementState();
                    _actualLine.DestroyAnimationLine(false);
                }
                
                AudioManager.Instance.PlaySound(AudioManager.SOUND_PLAY.END_DRAW);
            }
        }
        // This is reached on every poll that does not draw, so the blast emitter stops as soon as
        // drawing stops or is blocked.
        _isEmit = false;
        BlastEmiter.emit = false;
    }

    

    public static void ChangeComplexParticleColor(Color color1, Color color2)
    {
        instance._ChangeComplexParticleColor(color1, color2);
    }
    //Line On/Off Mana
    public static void UnlockManaOnLine( bool unlock)
    {
        instance._UnlockManaOnLine(unlock);
    }

    public static void SetManaMultiValue(int manaAdd)
    {
        instance._SetManaMultiValue(manaAdd);
    }
    public static bool IsPaused
    {
        get { return instance._isPaused; }
        set
        {
            instance._isPaused = value;
            // Pausing is pushed to every line, so shrink animations freeze along with input
            // polling.
            foreach (Line lineRenderer in instance.lineRendererList)
            {
                lineRenderer.IsPause = value;
            }
        }
    }

    /// <summary>
    /// Checked for null because it can be called before the manager exists.
    /// </summary>
    public static void Restart()
    {
        if(instance == null)
        {
            return;
        }
        instance._Restart();
    }

    public static void ManaMultiplayer(bool isMulti)
    {
        instance._ManaMultiplayer(isMulti);
    }
    public static bool CanDrawLine
    {
        get { return instance._CanDrawLine; }
        set { instance._CanDrawLine = value; }
    }

    public static bool IsDrawn
    {
        get { return instance._isDrawn; }
        set { instance._isDrawn = value; }
    }

    /// <summary>
    /// Create line objects and scale particles to the screen
    /// </summary>
    private void _Inicialize()
    {
        // Pool of four lines. Only the first three have their width set; SoulLine2 keeps its
        // prefab width.
        if (lineRendererList.Count == 0)
        {
            GameObject soulLineInst = Instantiate(this.SoulLine) as GameObject;
            SoulLine soulLine = soulLineInst.GetComponent<SoulLine>();
            lineRendererList.Add(soulLine);
            // Only the width is set here; the colour comes later from SetLineColor or
            // ChangeComplexParticleColor.
            soulLine.GetComponent<LineRenderer>().SetWidth(Utils.StartWithLine, Utils.EndtWithLine);

            GameObject goldLineInst = Instantiate(this.GoldLine) as GameObject;
            GoldLine goldLine = goldLineInst.GetComponent<GoldLine>();
            lineRendererList.Add(goldLine);
            goldLine.GetComponent<LineRenderer>().SetWidth(Utils.StartWithLine, Utils.EndtWithLine);

            GameObject purpureLineInst = Instantiate(this.PurpureLine) as GameObject;
            PurpureLine purpure = purpureLineInst.GetComponent<PurpureLine>();
            lineRendererList.Add(purpure);
            purpure.GetComponent<LineRenderer>().SetWidth(Utils.StartWithLine, Utils.EndtWithLine);

            GameObject soulLineInst2 = Instantiate(this.SoulLine2) as GameObject;
            SoulLine2 soulLine2 = soulLineInst2.GetComponent<SoulLine2>();
            lineRendererList.Add(soulLine2);
        }
        // Each size is multiplied by the ratio of real to reference screen width; for example, a
        // screen twice the reference width doubles every size.
        BlastEmiter.minSize = BlastEmiter.minSize * (Screen.width / Utils.DestinityWidth);
        BlastEmiter.maxSize = BlastEmiter.maxSize * (Screen.width / Utils.DestinityWidth);
        destroyLineParticle.GetComponent<ParticleEmitter>().minSize = Utils.destroyLineSize.x * (Screen.width / Utils.DestinityWidth);
        destroyLineParticle.GetComponent<ParticleEmitter>().maxSize = Utils.destroyLineSize.y * (Screen.width / Utils.DestinityWidth);
        // Horizontal random velocity scales with width, while vertical and depth velocity scale
        // with height, so the spread follows the screen's aspect ratio.
        Vector3 vec = new Vector3(50f * (Screen.width / Utils.DestinityWidth),
            50f * (Screen.height / Utils.DestinityHeight),
            50f * (Screen.height / Utils.DestinityHeight));
        destroyLineParticle.GetComponent<ParticleEmitter>().rndVelocity = vec;
        
        goodDestroyParticle.GetComponent<ParticleSystem>().startSize = Utils.goodDestroyParticleSize * (Screen.width / Utils.DestinityWidth);
        badDestroyParticle.GetComponent<ParticleSystem>().startSize = Utils.badDestroyParticleSize * (Screen.width / Utils.DestinityWidth);


        _lineCount = lineRendererList.Count;
        _inicialize = true;
        // The first line that is not active becomes the one to draw on.
        foreach (Line lineRen in lineRendererList)
        {
            {
                if (!lineRen.IsActiveLine)
                {
                    _actualLine = lineRen;
                    break;
                }
            }
        }
    }
    private void _ResetRenderLine()
    {
         // Passing false starts a shrink without destroying pieces. Mana can still be awarded only
         // after a piece has been counted, so a cancelled line earns nothing.
         _actualLine.DestroyAnimationLine(false);
    }

    private void _SetFreeElementToPointLine(FreeElement element)
    {
        _actualLine.AddElementToPointLine(element);
    }
    /// <summary>
    /// The line in use changes only here; when every line is busy, drawing is disabled until this
    /// runs again.
    /// </summary>
    private void _CheckAndSetActualLine()
    {

        foreach (Line lineRen in lineRendererList)
        {
            if (!lineRen.IsActiveLine)
            {
                // Finding an idle line clears the flag that earlier busy lines set. For a pool of
                // [active, idle], the flag goes true and then false. It ends true only when every
                // line is active. An empty list leaves the previous value in place.
                _actualLine = lineRen;
                _noLines = false;
                break;
            }
            else
            {
                _noLines = true;
            }
        }
        if (_noLines)
        {
            _CanDrawLine = false;
        }
        else
        {
            _CanDrawLine = true;
        }
        _startDrawing = false;
    }

    /// <summary>
    /// Ignored while the line is already shrinking, so it cannot be shattered in the middle of the
    /// animation.
    /// </summary>
    private void _DestroyOnNightmareTouch()
    {
        if (_actualLine.IsDestroyLine)
        {
            return;
        }
        // Drawing is blocked before the line is shattered. Clearing _isDrawn stops the next
        // release from starting a shrink animation on the line that has just been reset.
        StateGPManager.SetCanDrawn(false);
        AudioManager.Instance.PlaySound(AudioManager.SOUND_PLAY.DESTROY_LINE);
        _isDrawn = false;
        _actualLine.DestroyInstant(destroyLineParticle, Utils.DestroyColor); 
    }

    /// <summary>
    /// Unlike the nightmare-touch path, this has no shrinking check, so it can shatter a line in
    /// the middle of its animation.
    /// </summary>
    private void _DestroyImmediately()
    {
        StateGPManager.SetCanDrawn(false);
        AudioManager.Instance.PlaySound(AudioManager.SOUND_PLAY.DESTROY_LINE);
        _isDrawn = false;
        _actualLine.DestroyInstant(destroyLineParticle, Utils.DestroyColor);
    }
    /// <summary>
    /// Destroy all line
    /// all line destoy animation
    /// </summary>
    private void _DestroyImmediatelyAllLine(bool isMesh = true)
    {
        _isDrawn = false;
        AudioManager.Instance.StopPlayAll();
        StateGPManager.SetCanDrawn(false);
        // Blocking both drawing flags keeps input from reaching any line after this mass destroy.
        StateGPManager.SetStartCanDrawn(false);
        foreach (Line lineRenderer in instance.lineRendererList)
        {
            // Idle, empty lines pass through DestroyInstant and are only reset. Lines with points
            // burst in the current complex colour instead of Utils.DestroyColor.
            lineRenderer.DestroyInstant(destroyLineParticle, _color1, isMesh);
        }
    }

    private void _ChangeComplexParticleColor(Color color1, Color color2)
    {
        _color1 = color1;
        _color2 = color2;
        // Only the current line is recoloured. A line picked later keeps its old colour until a
        // colour call runs again.
        this._SetLineColor(color1, color2);
        this._SetBlastEmiterColor(color1);
    }

    private void _SetLineColor(Color color1, Color color2)
    {
        _actualLine.SetColor(color1, color2);
    }

    private void _SetBlastEmiterColor(Color color)
    {
        instance.BlastEmiter.renderer.material.SetColor("_TintColor", color);
        ParticleAnimator pa =  instance.BlastEmiter.GetComponent<ParticleAnimator>();
        Color[] colors = pa.colorAnimation;
        colors[0] = color;
        // Only the first and third animation colours are replaced, so the emitter's colour array
        // must have at least three entries.
        colors[2] = color;
        pa.colorAnimation = colors;
    }

    private void _SetDestroyLineColor(Color color)
    {
        instance.destroyLineParticle.renderer.material.SetColor("_TintColor", color);
    }

    private void _SetDestroyElementColor(Color color)
    {
        instance.goodDestroyParticle.renderer.material.SetColor("_TintColor", color);
    }

    private void _SetBadDestroyElementColor(Color color)
    {
        instance.badDestroyParticle.renderer.material.SetColor("_TintColor", color);
    }
    private void _UnlockManaOnLine( bool unlock)
    {
        foreach (Line lineRenderer in instance.lineRendererList)
        {
            lineRenderer.IsManaUnlock = unlock;
        }
    }

    private void _Restart()
    {
        // Only the stored colours are reset here. Lines and emitters keep their current tint until
        // the next colour call.
        _color1 = Color.red;
        _color2 = Color.red;

        _UnlockManaOnLine(false);

    }

    private void _ManaMultiplayer(bool isMulti)
    {
        foreach (Line lineRenderer in instance.lineRendererList)
        {
            // When this flag is set, distance-based awards add ManaMulti to the piece count.
            // Per-piece +15 awards ignore it.
            lineRenderer.IsManaMultiplayer = isMulti;
        }
    }

    private void _SetManaMultiValue(int manaAdd)
    {
        foreach (Line lineRenderer in instance.lineRendererList)
        {
            // For example, with 3 pieces destroyed so far and a value of 2, a distance award in
            // multiplayer mode shows +5.
            lineRenderer.ManaMulti = manaAdd;
        }
    }
}
