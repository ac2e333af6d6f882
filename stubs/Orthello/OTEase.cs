// Stand-in for Orthello 2D's easing classes (OTEase, OTEaseLinear, OTEaseElasticIn/Out/InOut): Robert Penner's
// easing equations, ease(t, b, c, d) = value at time t of a change c from b over duration d.
using System;

public abstract class OTEase
{
    public abstract float ease(float t, float b, float c, float d);

    // Shared part of the elastic equations: amplitude c, period p, s = p/4.
    protected static float Wave(float t, float c, float d, float p)
    {
        return c * (float)(Math.Sin((t * d - p / 4f) * (2 * Math.PI) / p));
    }
}

public class OTEaseLinear : OTEase
{
    public override float ease(float t, float b, float c, float d) { return c * t / d + b; }
}

public class OTEaseElasticIn : OTEase
{
    public override float ease(float t, float b, float c, float d)
    {
        if (t == 0) return b;
        if ((t /= d) == 1) return b + c;
        t -= 1;
        return -((float)Math.Pow(2, 10 * t) * Wave(t, c, d, d * 0.3f)) + b;
    }
}

public class OTEaseElasticOut : OTEase
{
    public override float ease(float t, float b, float c, float d)
    {
        if (t == 0) return b;
        if ((t /= d) == 1) return b + c;
        return (float)Math.Pow(2, -10 * t) * Wave(t, c, d, d * 0.3f) + c + b;
    }
}

public class OTEaseElasticInOut : OTEase
{
    public override float ease(float t, float b, float c, float d)
    {
        if (t == 0) return b;
        if ((t /= d / 2) == 2) return b + c;
        float p = d * (0.3f * 1.5f);
        t -= 1;
        if (t < 0) return -0.5f * ((float)Math.Pow(2, 10 * t) * Wave(t, c, d, p)) + b;
        return (float)Math.Pow(2, -10 * t) * Wave(t, c, d, p) * 0.5f + c + b;
    }
}
