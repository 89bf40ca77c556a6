// Stand-in for Unity's UnityEngine: Camera (orthographic, world axes, draws nothing)
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float depth;

        public static Camera main
        {
            get
            {
                foreach (Camera cam in Object.FindObjectsOfType<Camera>())
                {
                    if (cam.enabled && cam.gameObject.tag == "MainCamera")
                        return cam;
                }
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (Camera cam in Object.FindObjectsOfType<Camera>())
                {
                    if (cam.enabled)
                        list.Add(cam);
                }
                return list.ToArray();
            }
        }

        public RenderTexture targetTexture { get; set; }

        public void Render()
        {
        }

        Vector2 HalfExtents()
        {
            // Unlike Unity, orthographicSize is used even when orthographic is false. The aspect
            // always comes from Screen, even with a targetTexture set, where Unity would use the
            // texture's size.
            return new Vector2(orthographicSize * ((float)Screen.width / Screen.height), orthographicSize);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            Vector2 h = HalfExtents();
            return new Vector3(p.x + (position.x - 0.5f) * 2f * h.x, p.y + (position.y - 0.5f) * 2f * h.y, p.z + position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            Vector2 h = HalfExtents();
            return new Vector3((position.x - p.x) / (2f * h.x) + 0.5f, (position.y - p.y) / (2f * h.y) + 0.5f, position.z - p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
    }
}
