// Stand-in for Unity's UnityEngine: Renderer, MeshRenderer, ParticleSystemRenderer (nothing is drawn; bounds only)
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public bool useLightProbes;

        [SerializeField]
        Bounds mLocalBounds;

        public Bounds localBounds
        {
            get { return mLocalBounds; }
            set { mLocalBounds = value; }
        }

        public Bounds bounds
        {
            // Built only from the stored localBounds, which stays zero-sized until something sets
            // it; Unity's MeshRenderer takes its bounds from the mesh.
            get { return WorldBox(transform, mLocalBounds.center, mLocalBounds.extents); }
        }

        internal static Bounds WorldBox(Transform t, Vector3 c, Vector3 e)
        {
            Bounds b = new Bounds(t.TransformPoint(c - e), Vector3.zero);
            for (int i = 1; i < 8; ++i)
            {
                Vector3 corner = new Vector3(
                    (i & 1) != 0 ? c.x + e.x : c.x - e.x,
                    (i & 2) != 0 ? c.y + e.y : c.y - e.y,
                    (i & 4) != 0 ? c.z + e.z : c.z - e.z);
                b.Encapsulate(t.TransformPoint(corner));
            }
            return b;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class ParticleSystemRenderer : Renderer
    {
    }
}
