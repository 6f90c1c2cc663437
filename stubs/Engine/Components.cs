// Stand-ins for Unity's built-in components and assets (colliders, physics queries, renderers,
// camera, canvas, animator, sprite, material). They hold their values; nothing is simulated or
// drawn beyond trigger overlaps of box bounds and a plain perspective projection.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
    }

    public class Material : Object
    {
    }

    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private bool m_IsTrigger;

        public bool enabled
        {
            get => m_Enabled;
            set => m_Enabled = value;
        }

        public bool isTrigger
        {
            get => m_IsTrigger;
            set => m_IsTrigger = value;
        }

        /// <summary>World-space axis-aligned bounds; a plain collider is a point at its transform.</summary>
        internal virtual void GetBounds(out Vector3 min, out Vector3 max)
        {
            min = max = transform.position;
        }

        internal bool Overlaps(Collider other)
        {
            GetBounds(out Vector3 aMin, out Vector3 aMax);
            other.GetBounds(out Vector3 bMin, out Vector3 bMax);
            // Rotated boxes are compared by their world-axis-aligned bounds, so they overlap over
            // a larger region than under Unity's exact shape test.
            return aMin.x <= bMax.x && aMax.x >= bMin.x && aMin.y <= bMax.y && aMax.y >= bMin.y && aMin.z <= bMax.z && aMax.z >= bMin.z;
        }

        internal float DistanceTo(Vector3 point)
        {
            GetBounds(out Vector3 min, out Vector3 max);
            var closest = new Vector3(Mathf.Clamp(point.x, min.x, max.x), Mathf.Clamp(point.y, min.y, max.y), Mathf.Clamp(point.z, min.z, max.z));
            return (closest - point).magnitude;
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Size = Vector3.one;

        public Vector3 size
        {
            get => m_Size;
            set => m_Size = value;
        }

        internal override void GetBounds(out Vector3 min, out Vector3 max)
        {
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3(
                    ((i & 1) == 0 ? -0.5f : 0.5f) * m_Size.x,
                    ((i & 2) == 0 ? -0.5f : 0.5f) * m_Size.y,
                    ((i & 4) == 0 ? -0.5f : 0.5f) * m_Size.z);
                Vector3 world = transform.TransformPoint(corner);
                min = new Vector3(Math.Min(min.x, world.x), Math.Min(min.y, world.y), Math.Min(min.z, world.z));
                max = new Vector3(Math.Max(max.x, world.x), Math.Max(max.y, world.y), Math.Max(max.z, world.z));
            }
        }
    }

    public static class Physics
    {
        public const int AllLayers = -1;

        /// <summary>No geometry is simulated: a ray hits nothing.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            hitInfo = default(RaycastHit);
            return false;
        }

        /// <summary>No geometry is simulated: a sphere cast hits nothing.</summary>
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            return false;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Engine.Overlap(position, radius, layerMask).ToArray();
        }
    }

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material m_Material;

        public bool enabled
        {
            get => m_Enabled;
            set => m_Enabled = value;
        }

        public Material sharedMaterial
        {
            get => m_Material;
            set => m_Material = value;
        }
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] private Vector3[] m_Positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            m_Positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return m_Positions[index];
        }
    }

    public sealed class Camera : Behaviour
    {
        [SerializeField] private float m_FieldOfView = 60f;
        [SerializeField] private float m_OrthographicSize = 5f;

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in Engine.FindActive<Camera>())
                {
                    if (camera.enabled && camera.gameObject.tag == "MainCamera")
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public float fieldOfView
        {
            get => m_FieldOfView;
            set => m_FieldOfView = value;
        }

        public float orthographicSize
        {
            get => m_OrthographicSize;
            set => m_OrthographicSize = value;
        }

        /// <summary>
        /// Projection is always perspective from the vertical field of view. orthographicSize is
        /// only stored and never used, and there is no orthographic mode as a Unity camera has.
        /// </summary>
        private float Focal => Screen.height * 0.5f / (float)Math.Tan(m_FieldOfView * Math.PI / 360.0);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            float z = local.z == 0f ? 1e-5f : local.z;
            return new Vector3(Screen.width * 0.5f + local.x * Focal / z, Screen.height * 0.5f + local.y * Focal / z, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var local = new Vector3((position.x - Screen.width * 0.5f) * position.z / Focal, (position.y - Screen.height * 0.5f) * position.z / Focal, position.z);
            return transform.TransformPoint(local);
        }
    }

    public sealed class Canvas : Behaviour
    {
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;

        public float alpha
        {
            get => m_Alpha;
            set => m_Alpha = value;
        }
    }

    public class Animator : Behaviour
    {
    }
}
