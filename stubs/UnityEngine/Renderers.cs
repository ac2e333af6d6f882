// Stand-in for UnityEngine's Renderer, MeshRenderer, MeshFilter and LineRenderer. Nothing is drawn; the state the
// game sets (enabled, material, line points, colours and widths) is kept so it can be looked at.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material m_material;

        public bool enabled { get; set; }

        public Renderer() { enabled = true; }

        // A fresh material on first use when none was set.
        public Material material
        {
            get { if (m_material == null) m_material = new Material(); return m_material; }
            set { m_material = value; }
        }

        // The object's world box, taken as a unit quad/cube scaled by the transform.
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];

        // Hooks to read what the game set (Unity 4 has no getters).
        public Color StartColor = Color.white, EndColor = Color.white;
        public float StartWidth = 1f, EndWidth = 1f;

        public void SetColors(Color start, Color end) { StartColor = start; EndColor = end; }
        public void SetWidth(float start, float end) { StartWidth = start; EndWidth = end; }

        public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= positions.Length) Debug.LogError("LineRenderer.SetPosition index out of bounds!");
            else positions[index] = position;
        }
    }
}
