// Stand-in for the engine (UnityEngine): renderers, blank placeholder sprites, cameras and the
// phone's fixed portrait screen. Nothing is drawn; bounds and screen/world conversions are real.
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    /// <summary>A blank placeholder image of a given size in world units, centred on its pivot.</summary>
    public class Sprite : Object
    {
        Vector3 m_Size = Vector3.one;

        public static Sprite Placeholder(string name, float width, float height)
        {
            return new Sprite { name = name ?? "", m_Size = new Vector3(width, height, 0f) };
        }

        public Bounds bounds { get { return new Bounds(Vector3.zero, m_Size); } }
        public Rect rect { get { return new Rect(0f, 0f, m_Size.x * 100f, m_Size.y * 100f); } }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public Material material = new Material();

        /// <summary>The world box of what it draws; an empty box at its position when there is nothing.</summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        /// <summary>The world box of a local box centred on the pivot, through the transform.</summary>
        protected Bounds WorldBox(Bounds local)
        {
            Vector3 e = local.extents;
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
            for (int i = 0; i < 8; i++)
            {
                var corner = local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                Vector3 w = transform.TransformPoint(corner);
                min = new Vector3(Math.Min(min.x, w.x), Math.Min(min.y, w.y), Math.Min(min.z, w.z));
                max = new Vector3(Math.Max(max.x, w.x), Math.Max(max.y, w.y), Math.Max(max.z, w.z));
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        public override Bounds bounds { get { return Object.IsNull(sprite) ? base.bounds : WorldBox(sprite.bounds); } }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float depth;

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>The first enabled camera tagged MainCamera on an active object.</summary>
        public static Camera main
        {
            get
            {
                return Engine.SceneObjects().Where(g => g.activeInHierarchy && g.CompareTag("MainCamera"))
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        public static Camera mainCamera { get { return main; } }

        float HalfHeight(float depthAlongView)
        {
            return orthographic ? orthographicSize : depthAlongView * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = HalfHeight(p.z);
            var local = new Vector3((p.x / Screen.width * 2f - 1f) * h * aspect, (p.y / Screen.height * 2f - 1f) * h, p.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = HalfHeight(local.z);
            if (h == 0f) h = 1e-6f;
            return new Vector3((local.x / (h * aspect) + 1f) / 2f * Screen.width, (local.y / h + 1f) / 2f * Screen.height, local.z);
        }
    }
}
