// Stand-in for Orthello 2D's sprites: OTSprite (an image or a frame of a container), OTFilledSprite (a tiled
// image) and OTAnimatingSprite (plays the frames of an OTAnimation over time). Nothing is drawn; the state is kept.
using UnityEngine;

public class OTSprite : OTObject
{
    public Texture _image;
    public OTContainer _spriteContainer;
    public int _frameIndex;
    public string _materialReference = "transparent";
    public Color _tintColor = Color.white;
    public float _alpha = 1f;
    public bool _autoCointainerResize;

    public Texture image { get { return _image; } set { _image = value; } }
    public OTContainer spriteContainer { get { return _spriteContainer; } set { _spriteContainer = value; } }
    public int frameIndex { get { return _frameIndex; } set { _frameIndex = value; } }
    public string materialReference { get { return _materialReference; } set { _materialReference = value; } }
    public Color tintColor { get { return _tintColor; } set { _tintColor = value; } }
    public float alpha { get { return _alpha; } set { _alpha = value; } }
    // When set, the game sizes the sprite from its current frame (spelling as in this project's Orthello).
    public bool autoCointainerResize { get { return _autoCointainerResize; } set { _autoCointainerResize = value; } }

    // The shown frame: from the container, or the whole image when there is none.
    public OTContainer.Frame CurrentFrame()
    {
        if (_spriteContainer != null) return _spriteContainer.GetFrame(_frameIndex);
        OTContainer.Frame f = new OTContainer.Frame();
        if (_image != null) f.size = new Vector2(_image.width, _image.height);
        return f;
    }

    // A sprite is drawn by a MeshRenderer.
    protected override void Awake()
    {
        if (renderer == null) gameObject.AddComponent<MeshRenderer>();
        base.Awake();
    }

    protected override string GetTypeName() { return "Sprite"; }
}

public class OTFilledSprite : OTSprite
{
    public Vector2 _fillSize;
    public Vector2 _scrollSpeed;

    public Vector2 fillSize { get { return _fillSize; } set { _fillSize = value; } }
    public Vector2 scrollSpeed { get { return _scrollSpeed; } set { _scrollSpeed = value; } }

    protected override string GetTypeName() { return "FilledSprite"; }
}

public class OTAnimatingSprite : OTSprite
{
    public ObjectDelegate onAnimationFinish;
    public OTAnimation _animation;
    public string _animationFrameset = "";
    public bool _playOnStart = true;
    public bool _startAtRandomFrame;
    public bool _destroyWhenFinished;
    public bool _looping = true;
    public bool isPlaying;
    bool paused;
    float time;

    public OTAnimation animation
    {
        get { return _animation; }
        set { _animation = value; if (value == null) isPlaying = false; }
    }
    // Frameset name to play; empty plays all framesets of the animation in turn.
    public string animationFrameset { get { return _animationFrameset; } set { _animationFrameset = value; } }
    public bool playOnStart { get { return _playOnStart; } set { _playOnStart = value; } }
    public bool startAtRandomFrame { get { return _startAtRandomFrame; } set { _startAtRandomFrame = value; } }
    public bool destroyWhenFinished { get { return _destroyWhenFinished; } set { _destroyWhenFinished = value; } }
    public bool looping { get { return _looping; } set { _looping = value; } }

    public void Play() { Begin(_animationFrameset, _looping); }
    public void PlayOnce(string frameSet) { Begin(frameSet, false); }
    public void PlayLoop(string frameSet) { Begin(frameSet, true); }
    public void Pauze() { paused = true; }
    public void Resume() { paused = false; }

    void Begin(string frameSet, bool loop)
    {
        _animationFrameset = frameSet;
        _looping = loop;
        time = 0;
        paused = false;
        isPlaying = _animation != null;
        ShowFrame();
    }

    protected override void Start()
    {
        base.Start();
        if (_playOnStart && _animation != null)
        {
            Play();
            if (_startAtRandomFrame) time = Random.value * _animation.Length(_animationFrameset);
            ShowFrame();
        }
    }

    protected override void Update()
    {
        base.Update();
        if (!isPlaying || paused || _animation == null) return;
        time += Time.deltaTime;
        float length = _animation.Length(_animationFrameset);
        if (time < length || _looping)
        {
            if (length > 0) time %= length;
            ShowFrame();
            return;
        }
        time = length;
        ShowFrame();
        isPlaying = false;
        if (onAnimationFinish != null) onAnimationFinish(this);
        if (_destroyWhenFinished) OT.DestroyObject(this);
    }

    void ShowFrame()
    {
        if (_animation == null) return;
        OTContainer container;
        int frame;
        if (_animation.FrameAt(_animationFrameset, time, out container, out frame))
        {
            if (container != null) _spriteContainer = container;
            _frameIndex = frame;
        }
    }

    protected override string GetTypeName() { return "AnimatingSprite"; }
}
