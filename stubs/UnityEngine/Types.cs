// Stands in for the Unity engine, which is not rebuilt here: value types, physics boxes, camera,
// input, audio and the other components the scripts call.
using System;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt(Dot(a - b, a - b));
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        public static float Max(float a, float b) => Math.Max(a, b);
        public static float MoveTowards(float current, float target, float maxDelta) =>
            Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
        /// <summary>The shortest turn from current to target, in -180..180.</summary>
        public static float DeltaAngle(float current, float target) => ((target - current) % 360 + 540) % 360 - 180;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class Collider : Behaviour { }

    /// <summary>An axis-aligned box at the world position plus center, size scaled by localScale.</summary>
    public sealed class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal Vector3 Middle => transform.position + center;
        internal Vector3 Half => new Vector3(Math.Abs(size.x * transform.localScale.x), Math.Abs(size.y * transform.localScale.y), Math.Abs(size.z * transform.localScale.z)) * 0.5f;

        internal bool Overlaps(BoxCollider other)
        {
            Vector3 d = Middle - other.Middle, h = Half + other.Half;
            return Math.Abs(d.x) < h.x && Math.Abs(d.y) < h.y && Math.Abs(d.z) < h.z;
        }

        /// <summary>The distance along the ray to where it enters the box, or null.</summary>
        internal float? Hit(Ray ray)
        {
            Vector3 low = Middle - Half, high = Middle + Half;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { low.x, low.y, low.z }, hi = { high.x, high.y, high.z };
            float near = 0, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return null;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : (float?)null;
        }
    }

    public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

    public sealed class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction * (1 / (float)Math.Sqrt(Vector3.Dot(direction, direction)));
        }

        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct Plane
    {
        Vector3 normal, point;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            // The normal is stored as given, whereas Unity's Plane normalizes it; Raycast's enter
            // is a ratio of two dot products with the normal, so its length cancels there.
            normal = inNormal;
            point = inPoint;
        }

        /// <summary>False when the ray runs parallel to the plane or points away from it.</summary>
        public bool Raycast(Ray ray, out float enter)
        {
            float facing = Vector3.Dot(normal, ray.direction);
            enter = facing == 0 ? 0 : Vector3.Dot(normal, point - ray.origin) / facing;
            return facing != 0 && enter > 0;
        }
    }

    public static class Physics
    {
        /// <summary>Hits the nearest enabled box on an active object.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            Ray ray = new Ray(origin, direction);
            // A box whose inside holds the ray's origin is hit here at distance 0, because near
            // starts at 0, whereas Unity's Physics.Raycast does not report colliders that contain
            // the origin.
            BoxCollider nearest = Player.Live<BoxCollider>().Where(b => b.enabled).Select(b => (box: b, distance: b.Hit(ray)))
                .Where(h => h.distance != null).OrderBy(h => h.distance).FirstOrDefault().box;
            hitInfo = new RaycastHit { transform = nearest?.transform };
            return nearest != null;
        }
    }

    /// <summary>A plain orthographic camera: screen (x, y) at depth d is the camera's local point (x, y, d).</summary>
    public sealed class Camera : Behaviour
    {
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000;

        public static Camera main => Player.Live<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + Transform.Rotate(transform.eulerAngles, position);
        public Ray ScreenPointToRay(Vector3 position) => new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), transform.forward);
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector3 position;
    }

    public static class Input
    {
        static Touch? next, current;
        public static Vector3 mousePosition;

        public static int touchCount => current == null ? 0 : 1;
        /// <summary>
        /// The index is ignored and at most one touch exists, unlike Unity, which keeps one entry
        /// per finger and indexes among them.
        /// </summary>
        public static Touch GetTouch(int index) => current.Value;

        /// <summary>Host-facing: the next frame has one touch there; the frame after it has none.</summary>
        public static void SetTouch(TouchPhase phase, Vector3 position)
        {
            next = new Touch { phase = phase, position = position };
            mousePosition = position;
        }

        internal static void NextFrame()
        {
            current = next;
            next = null;
        }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public sealed class AudioClip : Object { }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play and Stop only flip isPlaying: unlike Unity, nothing is heard, and isPlaying stays
        /// true after the clip would have ended.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public sealed class Animation : Behaviour
    {
        /// <summary>
        /// This returns true for any name and plays nothing, whereas Unity's Animation.Play returns
        /// false when no clip of that name is on the component.
        /// </summary>
        public bool Play(string animation) => true;
    }

    public sealed class MeshRenderer : Component { }

    public sealed class Canvas : Behaviour { }
}
