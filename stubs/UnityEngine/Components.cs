// Stand-in for the Unity engine, written for this project; not Unity's code.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        /// <summary>
        /// Read-only here; Unity's Component.tag can also be set.
        /// </summary>
        public string tag { get { return gameObject.tag; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public bool CompareTag(string value) { return gameObject.CompareTag(value); }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
    }

    /// <summary>
    /// Position, scale and angles are plain world values; a parent only orders the hierarchy.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        public Vector3 position;
        public Vector3 localScale = Vector3.one;
        public Vector3 eulerAngles;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public int childCount { get { return children.Count; } }
        public Transform root { get { return (object)parent == null ? this : parent.root; } }

        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform newParent)
        {
            if ((object)parent == null)
            {
                PlayerLoop.roots.Remove(gameObject);
            }
            else
            {
                parent.children.Remove(this);
            }
            parent = newParent;
            if ((object)parent == null)
            {
                PlayerLoop.roots.Add(gameObject);
            }
            else
            {
                parent.children.Add(this);
            }
        }

        public void SetAsLastSibling()
        {
            SetParent(parent);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    // A box centred on its object.
    public class Collider2D : Behaviour
    {
        public Vector2 size;
        public bool isTrigger;

        internal bool overlaps(Collider2D other)
        {
            return Mathf.Abs(transform.position.x - other.transform.position.x) < (size.x + other.size.x) / 2
                && Mathf.Abs(transform.position.y - other.transform.position.y) < (size.y + other.size.y) / 2;
        }

        internal bool holds(Vector3 point)
        {
            return Mathf.Abs(transform.position.x - point.x) <= size.x / 2 && Mathf.Abs(transform.position.y - point.y) <= size.y / 2;
        }
    }

    /// <summary>
    /// Empty: no velocity, gravity or collision response, unlike Unity's Rigidbody2D.
    /// </summary>
    public class Rigidbody2D : Component
    {
    }

    public class Canvas : Behaviour
    {
    }

    // Blank placeholder art: a name and no pixels.
    public class Sprite : Object
    {
    }

    /// <summary>
    /// Orthographic camera with size 5 on a 1280 x 720 screen: 72 pixels a world unit.
    /// </summary>
    public class Camera : Behaviour
    {
        private const float pixelsPerUnit = 72;

        public static Camera main
        {
            // Ignores whether the Camera is enabled, unlike Unity, which returns only an enabled
            // camera tagged MainCamera.
            get
            {
                foreach (GameObject obj in PlayerLoop.activeObjects())
                {
                    if (obj.CompareTag("MainCamera") && obj.GetComponent<Camera>() != null)
                    {
                        return obj.GetComponent<Camera>();
                    }
                }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            return new Vector3(transform.position.x + (screen.x - 640) / pixelsPerUnit, transform.position.y + (screen.y - 360) / pixelsPerUnit, transform.position.z + screen.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            return new Vector3((world.x - transform.position.x) * pixelsPerUnit + 640, (world.y - transform.position.y) * pixelsPerUnit + 360, world.z - transform.position.z);
        }
    }
}
