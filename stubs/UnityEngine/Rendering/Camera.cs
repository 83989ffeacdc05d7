// Stand-in for the engine's Camera: Camera.main, the background colour, and a plain perspective projection for WorldToScreenPoint/ScreenPointToRay.
// The projection uses the camera's transform, its vertical fieldOfView and the Screen size.
using UnityStandIn;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [field: SerializeField] public float fieldOfView { get; set; } = 60f;
        [field: SerializeField] public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 1f);

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Loop.SceneObjects())
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    foreach (Component c in go.components)
                        if (c is Camera cam && cam.enabled) return cam;
                }
                return null;
            }
        }

        float aspect { get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; } }
        float focal { get { return (float)(1.0 / System.Math.Tan(fieldOfView * 0.5 * System.Math.PI / 180.0)); } }

        // Pixels from the bottom left; z is the distance in front of the camera along its forward axis.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (p.z == 0f) return new Vector3(0f, 0f, 0f);
            float nx = p.x * focal / (aspect * p.z), ny = p.y * focal / p.z;
            return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, p.z);
        }

        // A ray from the camera's position through the screen point (pixels from the bottom left).
        public Ray ScreenPointToRay(Vector3 position)
        {
            float nx = position.x / Screen.width * 2f - 1f, ny = position.y / Screen.height * 2f - 1f;
            Vector3 local = new Vector3(nx * aspect / focal, ny / focal, 1f);
            return new Ray(transform.position, transform.rotation * local);
        }
    }
}
