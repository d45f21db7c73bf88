// Stand-in for the Unity engine's physics and navigation: box colliders hit by rays on layer
// masks, and a NavMeshAgent that walks in a straight line to its destination.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A box of size around center, in its object's frame.</summary>
    public class Collider : Behaviour
    {
        public Vector3 center, size = Vector3.one;

        internal bool Hit(Ray ray, out RaycastHit hit)
        {
            hit = default;
            Transform t = transform;
            Quaternion inv = Quaternion.Inverse(t.rotation);
            Vector3 s = t.lossyScale, o = inv * (ray.origin - t.position) - Vector3.Scale(center, s), d = inv * ray.direction.normalized;
            float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, half = { size.x * s.x / 2, size.y * s.y / 2, size.z * s.z / 2 };
            // near starts at 0, so a ray whose origin lies inside the box hits it at distance 0,
            // whereas Unity's raycasts do not detect a collider that contains the ray's origin.
            float near = 0, far = float.MaxValue;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (System.Math.Abs(dd[i]) < 1e-9f)
                {
                    if (System.Math.Abs(oo[i]) > half[i])
                        return false;
                    continue;
                }
                float t1 = (-half[i] - oo[i]) / dd[i], t2 = (half[i] - oo[i]) / dd[i];
                if (t1 > t2)
                    (t1, t2) = (t2, t1);
                if (t1 > near)
                {
                    near = t1;
                    axis = i;
                }
                far = System.Math.Min(far, t2);
                if (near > far)
                    return false;
            }
            var n = new float[3];
            if (axis >= 0)
                n[axis] = dd[axis] > 0 ? -1 : 1;
            hit = new RaycastHit { distance = near, point = ray.origin + ray.direction.normalized * near, normal = t.rotation * new Vector3(n[0], n[1], n[2]), collider = this };
            return true;
        }
    }

    public class BoxCollider : Collider { }

    /// <summary>
    /// sharedMesh is never read: a MeshCollider is hit as the box of center and size, where Unity
    /// tests against the mesh itself.
    /// </summary>
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
    }

    public static class LayerMask
    {
        /// <summary>Layer names by number, as the host sets them.</summary>
        public static readonly string[] names = new string[32];
        public static int NameToLayer(string layerName) => System.Array.IndexOf(names, layerName);
        public static int GetMask(params string[] layerNames) => layerNames.Select(NameToLayer).Where(l => l >= 0).Sum(l => 1 << l);
    }

    public static class Physics
    {
        /// <summary>Hits of the enabled colliders of active objects on the masked layers, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Engine.Objects.Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0).SelectMany(g => g.components.OfType<Collider>()))
            {
                if (c.enabled && c.Hit(ray, out RaycastHit hit) && hit.distance <= maxDistance)
                    hits.Add(hit);
            }
            // Hits are sorted nearest first here; Unity gives RaycastAll results in no set order.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = RaycastAll(ray, maxDistance, layerMask).FirstOrDefault();
            return hitInfo.collider != null;
        }
    }

    /// <summary>Moves straight toward its destination at its speed while enabled, facing the way it goes.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, stoppingDistance;
        public Vector3 destination, velocity;
        public bool hasPath;
        public bool pathPending => false;
        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, destination) : 0;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        internal void Move(float dt)
        {
            if (!hasPath)
                return;
            Vector3 way = destination - transform.position;
            if (way.magnitude <= speed * dt)
            {
                transform.position = destination;
                velocity = Vector3.zero;
                hasPath = false;
                return;
            }
            velocity = way.normalized * speed;
            transform.position = transform.position + velocity * dt;
            transform.rotation = Quaternion.LookRotation(new Vector3(way.x, 0, way.z));
        }
    }
}
