// Stand-in for Orthello 2D's containers and animations: OTContainer (a texture holding frames, + Frame),
// OTSpriteSheet (a grid of equal frames), OTAnimation (framesets played over a duration) and OTAnimationFrameset.
using System;
using UnityEngine;

public class OTContainer : MonoBehaviour
{
    public struct Frame
    {
        public Vector2 size;
        public int index;
    }

    public Texture texture;
    public Vector2 _sheetSize;

    // Size of the whole sheet in pixels (the texture's size when not given).
    public Vector2 sheetSize
    {
        get { return _sheetSize != Vector2.zero || texture == null ? _sheetSize : new Vector2(texture.width, texture.height); }
        set { _sheetSize = value; }
    }

    public virtual int frameCount { get { return 1; } }

    public virtual Frame GetFrame(int index)
    {
        Frame f = new Frame();
        f.size = sheetSize;
        f.index = index;
        return f;
    }
}

public class OTSpriteSheet : OTContainer
{
    public Vector2 _framesXY = Vector2.one;
    public Vector2 _frameSize;

    public Vector2 framesXY { get { return _framesXY; } set { _framesXY = value; } }
    // Size of one frame (the sheet size divided by framesXY when not given).
    public Vector2 frameSize
    {
        get { return _frameSize != Vector2.zero ? _frameSize : new Vector2(sheetSize.x / _framesXY.x, sheetSize.y / _framesXY.y); }
        set { _frameSize = value; }
    }

    public override int frameCount { get { return (int)(_framesXY.x * _framesXY.y); } }

    public override Frame GetFrame(int index)
    {
        Frame f = new Frame();
        f.size = frameSize;
        f.index = index;
        return f;
    }
}

[Serializable]
public class OTAnimationFrameset
{
    public string name = "";
    public OTContainer container;
    public int startFrame;
    public int endFrame;

    // Frames from startFrame to endFrame inclusive (either direction).
    public int frameCount { get { return Math.Abs(endFrame - startFrame) + 1; } }
}

public class OTAnimation : MonoBehaviour
{
    public OTAnimationFrameset[] framesets = new OTAnimationFrameset[0];
    public float _duration = 1f;

    // Time to play all framesets once; every frame lasts duration / (all frames).
    public float duration { get { return _duration; } set { _duration = value; } }

    // The named frameset alone, or all of them when the name is empty or unknown.
    bool Selected(OTAnimationFrameset fs, string frameset)
    {
        if (string.IsNullOrEmpty(frameset)) return true;
        foreach (OTAnimationFrameset f in framesets) if (f.name == frameset) return f == fs;
        return true;
    }

    int FrameCount(string frameset)
    {
        int n = 0;
        foreach (OTAnimationFrameset fs in framesets) if (Selected(fs, frameset)) n += fs.frameCount;
        return n;
    }

    public float Length(string frameset)
    {
        int all = FrameCount("");
        return all == 0 ? 0 : _duration * FrameCount(frameset) / all;
    }

    // Container and frame index shown at the given time into the frameset (the last frame from its end on).
    public bool FrameAt(string frameset, float time, out OTContainer container, out int frame)
    {
        container = null;
        frame = 0;
        int count = FrameCount(frameset);
        if (count == 0) return false;
        int i = Math.Min((int)(time * FrameCount("") / _duration), count - 1);
        foreach (OTAnimationFrameset fs in framesets)
        {
            if (!Selected(fs, frameset)) continue;
            if (i < fs.frameCount)
            {
                container = fs.container;
                frame = fs.startFrame + (fs.endFrame >= fs.startFrame ? i : -i);
                return true;
            }
            i -= fs.frameCount;
        }
        return false;
    }
}
