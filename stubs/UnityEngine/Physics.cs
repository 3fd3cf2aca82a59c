// Stands in for Unity (UnityEngine) and is no part of the game: box colliders, layers, overlap and ray queries, the camera.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Every collider here is an axis-aligned box of the given size, centred on the transform and
    /// ignoring its rotation and scale. In Unity, Collider is a base class and each shape is a
    /// separate subclass.
    /// </summary>
    public class Collider : Component
    {
        public Vector3 size = Vector3.one;
        public bool isTrigger;

        internal System.Numerics.Vector3 Gap(Vector3 point, Vector3 margin)
        {
            return System.Numerics.Vector3.Abs(point - transform.position) - (System.Numerics.Vector3)((size + margin) * 0.5f);
        }

        internal bool Overlaps(Collider other)
        {
            System.Numerics.Vector3 gap = Gap(other.transform.position, other.size);
            return MathF.Max(gap.X, MathF.Max(gap.Y, gap.Z)) < 0;
        }

        internal float Enter(Ray ray)
        {
            System.Numerics.Vector3 low = (System.Numerics.Vector3)(transform.position - size * 0.5f - ray.origin) / ray.direction;
            System.Numerics.Vector3 high = (System.Numerics.Vector3)(transform.position + size * 0.5f - ray.origin) / ray.direction;
            System.Numerics.Vector3 near = System.Numerics.Vector3.Min(low, high);
            System.Numerics.Vector3 far = System.Numerics.Vector3.Max(low, high);
            float enter = MathF.Max(0, MathF.Max(near.X, MathF.Max(near.Y, near.Z)));
            return enter <= MathF.Min(far.X, MathF.Min(far.Y, far.Z)) ? enter : float.PositiveInfinity;
        }
    }

    public record struct Ray(Vector3 origin, Vector3 direction);

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;

        public Transform transform => collider.transform;
    }

    public struct LayerMask
    {
        private static string[] _layers = { "Default", "Box", "Obstacle" };

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(_layers, layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            return layerNames.Sum(n => 1 << NameToLayer(n));
        }
    }

    public static class Physics
    {
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Object.FindObjectsOfType<Collider>().Where(c => (layerMask >> c.gameObject.layer & 1) == 1
                && System.Numerics.Vector3.Max(c.Gap(position, Vector3.zero), System.Numerics.Vector3.Zero).Length() <= radius).ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = Object.FindObjectsOfType<Collider>().Select(c => new RaycastHit { collider = c, distance = c.Enter(ray) })
                .Where(h => h.distance <= maxDistance).OrderBy(h => h.distance).FirstOrDefault();
            return hitInfo.collider;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public int pixelWidth = 800;
        public int pixelHeight = 600;

        /// <summary>
        /// Any enabled camera counts here, whereas Unity's main is an enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled);

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float x = (pos.x / pixelWidth * 2 - 1) * orthographicSize * pixelWidth / pixelHeight;
            float y = (pos.y / pixelHeight * 2 - 1) * orthographicSize;
            return new Ray(transform.position + transform.rotation * new Vector3(x, y, 0), transform.forward);
        }
    }
}
