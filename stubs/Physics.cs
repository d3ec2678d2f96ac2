// Stand-in for Unity's physics (Collider, Rigidbody, Physics) and UnityEngine.AI.NavMeshAgent: a plain implementation so the game runs without the engine.
using System.Collections.Generic;

namespace UnityEngine
{
    // Every collider overlaps as a sphere around its transform's position (scale ignored).
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal virtual float OverlapRadius => 0f;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.m_Parent)
                {
                    var rb = t.m_GameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float OverlapRadius => radius;
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        internal override float OverlapRadius => radius;
    }

    // A point.
    public class MeshCollider : Collider { }

    public class Rigidbody : Component
    {
        public float mass = 1f;

        // The push is not simulated: nothing here moves by physics.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) { }
    }

    public static class Physics
    {
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            var found = new List<Collider>();
            foreach (GameObject g in Engine.SceneObjects(true))
                foreach (Component c in g.components)
                    if (c is Collider col && col.enabled && Vector3.Distance(position, g.transform.position) <= radius + col.OverlapRadius)
                        found.Add(col);
            return found.ToArray();
        }
    }
}

namespace UnityEngine.AI
{
    // Moves straight to the destination at speed units a second, facing its way (yaw only).
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3 m_Destination;
        bool m_HasPath;

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled) return false;
            m_Destination = target;
            m_HasPath = true;
            return true;
        }

        internal void Tick()
        {
            float step = speed * Time.deltaTime;
            if (!m_HasPath || step <= 0f) return;
            Vector3 pos = transform.position, flat = m_Destination - pos;
            flat.y = 0;
            if (flat.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(flat);
            transform.position = Vector3.MoveTowards(pos, m_Destination, step);
            if (transform.position == m_Destination) m_HasPath = false;
        }
    }
}
