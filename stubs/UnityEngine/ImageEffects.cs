// Stand-in for Unity Pro standard-asset image effects MotionBlur and EdgeDetectEffect (global namespace): they keep their settings, no rendering.
using UnityEngine;

public class MotionBlur : MonoBehaviour
{
    public float blurAmount = 0.8f;
}

public class EdgeDetectEffect : MonoBehaviour
{
    public float threshold = 0.2f;
}
