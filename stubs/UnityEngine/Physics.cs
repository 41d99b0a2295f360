// Stand-in for Unity's physics, camera and navigation: sphere and box colliders placed by their
// transform (no rotation or scale), raycasts, a camera that looks straight down (screen x/y are
// world x/z) and NavMesh agents that walk straight paths.
using System;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;

        internal Vector3 worldCenter { get { return transform.position + center; } }

        internal abstract Vector3 Closest(Vector3 point);

        // Distance along the ray to the surface, or -1 when the ray misses.
        internal abstract float Intersect(Ray ray);

        internal bool Overlaps(Collider other)
        {
            if (other is SphereCollider s)
                return Vector3.Distance(Closest(s.worldCenter), s.worldCenter) < s.radius;
            if (this is SphereCollider)
                return other.Overlaps(this);
            BoxCollider a = (BoxCollider)this, b = (BoxCollider)other;
            Vector3 gap = a.worldCenter - b.worldCenter;
            return Math.Abs(gap.x) * 2 < a.size.x + b.size.x && Math.Abs(gap.y) * 2 < a.size.y + b.size.y && Math.Abs(gap.z) * 2 < a.size.z + b.size.z;
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override Vector3 Closest(Vector3 point)
        {
            Vector3 away = point - worldCenter;
            float distance = away.magnitude;
            return distance <= radius ? point : worldCenter + away / distance * radius;
        }

        internal override float Intersect(Ray ray)
        {
            Vector3 toCenter = worldCenter - ray.origin;
            float along = Vector3.Dot(toCenter, ray.direction);
            float squaredMiss = Vector3.Dot(toCenter, toCenter) - along * along;
            if (squaredMiss > radius * radius)
                return -1f;
            float t = along - (float)Math.Sqrt(radius * radius - squaredMiss);
            return t >= 0f ? t : -1f;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1f, 1f, 1f);

        internal override Vector3 Closest(Vector3 point)
        {
            Vector3 c = worldCenter;
            return new Vector3(Math.Clamp(point.x, c.x - size.x / 2, c.x + size.x / 2), Math.Clamp(point.y, c.y - size.y / 2, c.y + size.y / 2), Math.Clamp(point.z, c.z - size.z / 2, c.z + size.z / 2));
        }

        internal override float Intersect(Ray ray)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] low = { worldCenter.x - size.x / 2, worldCenter.y - size.y / 2, worldCenter.z - size.z / 2 };
            float[] high = { worldCenter.x + size.x / 2, worldCenter.y + size.y / 2, worldCenter.z + size.z / 2 };
            for (int i = 0; i < 3; i++)
            {
                if (direction[i] == 0f)
                {
                    if (origin[i] < low[i] || origin[i] > high[i])
                        return -1f;
                    continue;
                }
                float t1 = (low[i] - origin[i]) / direction[i], t2 = (high[i] - origin[i]) / direction[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far && near >= 0f ? near : -1f;
        }
    }

    public class Collision
    {
        public readonly Collider collider;

        internal Collision(Collider other)
        {
            collider = other;
        }

        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction / direction.magnitude;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        // The nearest non-trigger collider along the ray.
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float nearest = float.PositiveInfinity;
            foreach (Collider c in Engine.Colliders())
            {
                // Triggers are skipped here, whereas Unity's Raycast hits them by default.
                float t = c.isTrigger ? -1f : c.Intersect(ray);
                if (t >= 0f && t < nearest)
                {
                    nearest = t;
                    hit.collider = c;
                    hit.point = ray.origin + ray.direction * t;
                    hit.distance = t;
                }
            }
            return hit.collider != null;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                GameObject g = Engine.FindObject(o => o.tag == "MainCamera" && o.GetComponent<Camera>() != null);
                return g == null ? null : g.GetComponent<Camera>();
            }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            // This camera's transform and projection are ignored, unlike Unity, where the ray
            // follows both; starting at height 100, the ray misses anything higher.
            return new Ray(new Vector3(position.x, 100f, position.y), new Vector3(0f, -1f, 0f));
        }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            // Always true with a straight two-corner path and areaMask ignored; Unity searches the
            // baked NavMesh and returns false when it finds no path.
            path.corners = new[] { sourcePosition, targetPosition };
            return true;
        }
    }

    public class NavMeshPath
    {
        public Vector3[] corners = new Vector3[0];
    }

    // Walks toward the end of its path by speed each fixed step.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool updateRotation = true;
        internal NavMeshPath path;

        public bool SetPath(NavMeshPath path)
        {
            this.path = path;
            return true;
        }

        internal override Component CloneFor(GameObject owner)
        {
            NavMeshAgent copy = (NavMeshAgent)base.CloneFor(owner);
            copy.path = null;
            return copy;
        }
    }
}
