// Unity stand-in: Camera (main camera; WorldToScreenPoint / ScreenToWorldPoint as a plain perspective projection over the Screen)
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // Unity's default vertical field of view, in degrees.
        const float FieldOfView = 60f;

        // The scene's "Main Camera" object (a placeholder when the scene's art is missing).
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.Find("Main Camera");
                return go != null ? go.GetComponent<Camera>() : null;
            }
        }

        // Pixels per unit at depth 1: half the screen height over tan(fov / 2).
        float Focal => Screen.height * 0.5f / (float)Math.Tan(FieldOfView * Mathf.Deg2Rad * 0.5f);

        // x, y in pixels from the bottom-left corner; z is the depth in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float depth = Math.Abs(local.z) < 1E-6f ? 1E-6f : local.z;
            float f = Focal;
            return new Vector3(Screen.width * 0.5f + local.x * f / depth, Screen.height * 0.5f + local.y * f / depth, local.z);
        }

        // The inverse: a screen point at depth z in front of the camera back to world space.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float f = Focal;
            var local = new Vector3((position.x - Screen.width * 0.5f) * position.z / f, (position.y - Screen.height * 0.5f) * position.z / f, position.z);
            return transform.position + transform.rotation * local;
        }
    }
}
