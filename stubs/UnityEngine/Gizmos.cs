// Stand-in for Unity's UnityEngine: Gizmos (editor drawing; nothing is drawn)
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Matrix4x4 matrix { get; set; }

        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
