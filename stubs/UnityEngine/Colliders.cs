// Stand-in for UnityEngine's Collider and SphereCollider: trigger spheres, tested for overlap in the x,y plane by
// EngineHost each frame.
namespace UnityEngine
{
    public class Collider : Component
    {
    }

    public sealed class SphereCollider : Collider
    {
        public float radius { get; set; }

        public SphereCollider() { radius = 0.5f; }

        // World radius as Unity scales a sphere: by the largest axis (x,y here, as z is ignored).
        internal float worldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * System.Math.Max(System.Math.Abs(s.x), System.Math.Abs(s.y)); }
        }
    }
}
