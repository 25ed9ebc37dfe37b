// Stand-in for Unity's Camera (not the engine, no rendering) and Cinemachine's CinemachineBrain (not Cinemachine).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;
        public float aspect { get; set; } = 16f / 9f;

        // The enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Loop.objects)
                    if (go.activeInHierarchy && go.CompareTag("MainCamera"))
                    {
                        Camera cam = go.GetComponent<Camera>();
                        if (cam != null && cam.enabled) return cam;
                    }
                return null;
            }
        }
        public static Camera current { get; internal set; }
        public static void SetupCurrent(Camera cam) { current = cam; }

        public Ray ViewportPointToRay(Vector3 position)
        {
            float tan = Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad);
            var local = new Vector3((position.x * 2 - 1) * tan * aspect, (position.y * 2 - 1) * tan, 1);
            return new Ray(transform.position, transform.TransformDirection(local));
        }
    }
}

namespace Cinemachine
{
    // Only its enabled switch is used by the game.
    public class CinemachineBrain : UnityEngine.Behaviour { }
}
