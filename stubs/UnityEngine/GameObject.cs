// Stand-in for the Unity engine, written for this project; not Unity's code.
namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly System.Collections.Generic.List<Component> components = new System.Collections.Generic.List<Component>();
        internal bool isAsset;
        public string tag = "Untagged";

        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        // Enters the loaded scene; listing typeof(RectTransform) gives it a UI transform.
        public GameObject(string name, params System.Type[] componentTypes)
        {
            this.name = name;
            // Of the listed types only RectTransform is used; Unity also adds every other listed
            // component, which this ignores.
            transform = System.Array.IndexOf(componentTypes, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            PlayerLoop.roots.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && ((object)transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only sets the flag: no OnEnable or OnDisable is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public bool CompareTag(string value) { return tag == value; }

        // Finds an active scene object at any depth.
        public static GameObject Find(string name)
        {
            foreach (GameObject obj in PlayerLoop.activeObjects())
            {
                if (obj.name == name)
                {
                    return obj;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (!isAsset)
            {
                PlayerLoop.send(component, "Awake");
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public T GetComponentInParent<T>()
        {
            T found = GetComponent<T>();
            if (found != null || (object)transform.parent == null)
            {
                return found;
            }
            return transform.parent.gameObject.GetComponentInParent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            // Inactive children are searched too, unlike Unity's default, which skips them.
            for (int i = 0; found == null && i < transform.childCount; i++)
            {
                found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
            }
            return found;
        }
    }
}
