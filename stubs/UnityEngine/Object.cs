// Stand-in for the Unity engine, written for this project; not Unity's code.
namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SerializeField : System.Attribute
    {
    }

    /// <summary>
    /// Base of everything the engine owns. A destroyed object compares equal to null.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        private string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        // Takes effect at the end of the frame.
        public static void Destroy(GameObject obj)
        {
            if (obj != null)
            {
                PlayerLoop.destroyAtEndOfFrame(obj);
            }
        }

        /// <summary>
        /// Copies the original's components with their field values, then wakes the copy's scripts.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.tag = original.tag;
            copy.transform.position = position;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.SetParent(parent);
            for (int i = 1; i < original.components.Count; i++)
            {
                Component component = (Component)original.components[i].MemberwiseClone();
                component.gameObject = copy;
                if (component is MonoBehaviour script)
                {
                    script.started = false;
                }
                copy.components.Add(component);
            }
            foreach (Component component in copy.components.ToArray())
            {
                PlayerLoop.send(component, "Awake");
            }
            return copy;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object exists)
        {
            return exists != null;
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
