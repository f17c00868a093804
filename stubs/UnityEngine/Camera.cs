// Stand-in for the Unity engine: perspective cameras over the screen's size, and the UI's
// screen-to-world conversion.
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main => Engine.objects.Where(g => !g.destroyed && g.tag == "MainCamera" && g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);

        float tanHalf => Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float z = Mathf.Abs(p.z) < 1e-6f ? 1e-6f : p.z;
            return new Vector3(p.x / (z * tanHalf * aspect) / 2 + 0.5f, p.y / (z * tanHalf) / 2 + 0.5f, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float z = position.z;
            var p = new Vector3((position.x / Screen.width * 2 - 1) * z * tanHalf * aspect, (position.y / Screen.height * 2 - 1) * z * tanHalf, z);
            return transform.position + transform.rotation * p;
        }

        /// <summary>
        /// The ray starts at the camera's position, while Unity starts it on the near clip plane
        /// along the same line.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) =>
            new Ray(transform.position, ScreenToWorldPoint(new Vector3(position.x, position.y, 1)) - transform.position);
    }

    public static class RectTransformUtility
    {
        /// <summary>Where the ray through the screen point meets the rectangle's plane.</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            var ray = cam ? cam.ScreenPointToRay(screenPoint) : new Ray(new Vector3(screenPoint.x, screenPoint.y, -100), Vector3.forward);
            var normal = rect.rotation * Vector3.back;
            float d = Vector3.Dot(ray.direction, normal);
            worldPoint = Vector3.zero;
            if (Mathf.Abs(d) < 1e-6f) return false;
            worldPoint = ray.GetPoint(Vector3.Dot(rect.position - ray.origin, normal) / d);
            return true;
        }
    }
}
