// Stand-in for Unity's physics queries: colliders are boxes in their object's local space; Raycast, RaycastAll, layers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;

        // The box in local space, or false when there is none.
        internal abstract bool Box(out Vector3 center, out Vector3 size);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override bool Box(out Vector3 c, out Vector3 s)
        {
            c = center;
            s = size;
            return true;
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        /// <summary>
        /// The box is the mesh's bounds, so a ray can hit empty corners that Unity would miss,
        /// since Unity tests the mesh's triangles.
        /// </summary>
        internal override bool Box(out Vector3 c, out Vector3 s)
        {
            c = sharedMesh != null ? sharedMesh.bounds.center : Vector3.zero;
            s = sharedMesh != null ? sharedMesh.bounds.size : Vector3.zero;
            return sharedMesh != null;
        }
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }
    }

    public class Mesh : Object
    {
        public Bounds bounds;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>
        /// The default mask of -1 includes every layer, where Unity's default leaves out the Ignore
        /// Raycast layer.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -1)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (RaycastHit h in RaycastAll(ray, maxDistance, layerMask))
            {
                if (!found || h.distance < hitInfo.distance)
                {
                    hitInfo = h;
                    found = true;
                }
            }
            return found;
        }

        // Every enabled collider on an active object in the mask that the ray enters within maxDistance.
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (GameObject go in Host.objects)
            {
                if (go.destroyed || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
                {
                    continue;
                }
                foreach (Collider c in go.GetComponents<Collider>())
                {
                    if (c.enabled && c.Box(out Vector3 center, out Vector3 size) && Hit(ray, go.transform, center, size, out RaycastHit h) && h.distance <= maxDistance)
                    {
                        h.collider = c;
                        hits.Add(h);
                    }
                }
            }
            return hits.ToArray();
        }

        // Slab test in the object's local space; the parameter along the world ray is the distance.
        static bool Hit(Ray ray, Transform t, Vector3 center, Vector3 size, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            Vector3 o = t.InverseTransformPoint(ray.origin);
            Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
            double near = double.NegativeInfinity;
            double far = double.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                double min = center[i] - Math.Abs(size[i]) / 2;
                double max = center[i] + Math.Abs(size[i]) / 2;
                if (Math.Abs(d[i]) < 1e-9)
                {
                    if (o[i] < min || o[i] > max)
                    {
                        return false;
                    }
                    continue;
                }
                double t1 = (min - o[i]) / d[i];
                double t2 = (max - o[i]) / d[i];
                if (t1 > t2)
                {
                    (t1, t2) = (t2, t1);
                }
                if (t1 > near)
                {
                    near = t1;
                    axis = i;
                }
                far = Math.Min(far, t2);
            }
            if (axis < 0 || near < 0 || near > far)
            {
                return false;
            }
            float sign = d[axis] > 0 ? -1f : 1f;
            Vector3 s = t.lossyScale;
            var n = new Vector3(axis == 0 ? sign / s.x : 0, axis == 1 ? sign / s.y : 0, axis == 2 ? sign / s.z : 0);
            hit.distance = (float)near;
            hit.point = ray.origin + ray.direction * hit.distance;
            hit.normal = (t.rotation * n).normalized;
            return true;
        }
    }

    // Layer names get indices from 8 on, in the order they are first asked for.
    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 } };

        internal static void Reset()
        {
            layers.Clear();
            layers["Default"] = 0;
        }

        /// <summary>
        /// Any unknown name gets a new index here, built-in ones such as UI included. Unity returns
        /// -1 for an unknown name and a fixed index for each built-in one, so GetMask here sets a
        /// bit where Unity would set none.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (!layers.TryGetValue(layerName, out int index))
            {
                index = 7 + layers.Count;
                layers[layerName] = index;
            }
            return index;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                mask |= 1 << NameToLayer(n);
            }
            return mask;
        }
    }
}
