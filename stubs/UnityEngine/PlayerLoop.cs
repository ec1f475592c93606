// Stand-in for the Unity engine, written for this project; not Unity's code.
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The loaded scene and the frame the host runs. Each step visits the scene in hierarchy order.
    /// </summary>
    public static class PlayerLoop
    {
        public static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<GameObject> destroys = new List<GameObject>();
        private static List<(Collider2D, Collider2D)> overlapping = new List<(Collider2D, Collider2D)>();
        private static readonly Dictionary<(System.Type, string), MethodInfo> messages = new Dictionary<(System.Type, string), MethodInfo>();

        public static void runFrame()
        {
            List<GameObject> objects = activeObjects();
            foreach (MonoBehaviour script in scriptsOf(objects))
            {
                if (!script.started)
                {
                    script.started = true;
                    send(script, "Start");
                }
            }
            // One FixedUpdate a frame, where Unity runs it zero or more times per frame to keep a
            // fixed timestep.
            sendToStarted(objects, "FixedUpdate");
            runTriggers(objects);
            if (Input.GetMouseButtonDown(0))
            {
                Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // Every object whose box holds the point gets OnMouseDown, triggers included,
                // where Unity sends it only to the collider its ray hits.
                foreach (GameObject obj in objects)
                {
                    Collider2D box = obj.GetComponent<Collider2D>();
                    if (box != null && box.holds(point))
                    {
                        sendToObject(obj, "OnMouseDown");
                    }
                }
            }
            sendToStarted(activeObjects(), "Update");
            sendToStarted(activeObjects(), "LateUpdate");
            endFrame();
        }

        internal static List<GameObject> activeObjects()
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject root in roots)
            {
                addActive(root, found);
            }
            return found;
        }

        internal static void destroyAtEndOfFrame(GameObject obj)
        {
            destroys.Add(obj);
        }

        // Calls the named message on a script, public or private, if it has one.
        internal static void send(Component target, string message, params object[] args)
        {
            if (!(target is MonoBehaviour))
            {
                return;
            }
            System.Type type = target.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                messages[(type, message)] = method;
            }
            try
            {
                method?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        private static void addActive(GameObject obj, List<GameObject> found)
        {
            if (obj.activeSelf)
            {
                found.Add(obj);
                foreach (Transform child in obj.transform.children)
                {
                    addActive(child.gameObject, found);
                }
            }
        }

        private static List<MonoBehaviour> scriptsOf(List<GameObject> objects)
        {
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (GameObject obj in objects)
            {
                foreach (Component component in obj.components)
                {
                    if (component is MonoBehaviour script)
                    {
                        scripts.Add(script);
                    }
                }
            }
            return scripts;
        }

        // Skips scripts whose object was switched off earlier in the same step.
        private static void sendToStarted(List<GameObject> objects, string message)
        {
            foreach (MonoBehaviour script in scriptsOf(objects))
            {
                // Only activeInHierarchy is checked: a script with enabled set false still gets
                // Update and the rest, unlike Unity.
                if (script.started && script.gameObject.activeInHierarchy)
                {
                    send(script, message);
                }
            }
        }

        private static void sendToObject(GameObject obj, string message, params object[] args)
        {
            foreach (Component component in obj.components.ToArray())
            {
                send(component, message, args);
            }
        }

        /// <summary>
        /// Stay for every strictly overlapping pair with a trigger, on both sides; Exit for a pair
        /// that overlapped last frame and no longer does, on each side still there.
        /// </summary>
        private static void runTriggers(List<GameObject> objects)
        {
            List<Collider2D> boxes = new List<Collider2D>();
            foreach (GameObject obj in objects)
            {
                if (obj.GetComponent<Collider2D>() != null)
                {
                    boxes.Add(obj.GetComponent<Collider2D>());
                }
            }
            List<(Collider2D, Collider2D)> now = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    // No OnTriggerEnter2D is ever sent, and neither side needs a Rigidbody2D, both
                    // unlike Unity.
                    if ((boxes[i].isTrigger || boxes[j].isTrigger) && boxes[i].overlaps(boxes[j]))
                    {
                        now.Add((boxes[i], boxes[j]));
                        sendToObject(boxes[i].gameObject, "OnTriggerStay2D", boxes[j]);
                        sendToObject(boxes[j].gameObject, "OnTriggerStay2D", boxes[i]);
                    }
                }
            }
            foreach ((Collider2D a, Collider2D b) in overlapping)
            {
                if (!now.Contains((a, b)) && !now.Contains((b, a)))
                {
                    exit(a, b);
                    exit(b, a);
                }
            }
            overlapping = now;
        }

        private static void exit(Collider2D box, Collider2D other)
        {
            if (box != null && box.gameObject.activeInHierarchy)
            {
                sendToObject(box.gameObject, "OnTriggerExit2D", other);
            }
        }

        private static void endFrame()
        {
            foreach (GameObject gone in destroys.ToArray())
            {
                if ((object)gone.transform.parent == null)
                {
                    roots.Remove(gone);
                }
                else
                {
                    gone.transform.parent.children.Remove(gone.transform);
                }
                // No OnDestroy message is sent, unlike Unity.
                markDestroyed(gone);
            }
            destroys.Clear();
            if (SceneManager.pending != null)
            {
                foreach (GameObject root in roots)
                {
                    markDestroyed(root);
                }
                roots.Clear();
                overlapping.Clear();
                SceneManager.loadPending();
            }
            Input.pressedKeys.Clear();
            Input.pressedButtons.Clear();
        }

        private static void markDestroyed(GameObject obj)
        {
            obj.destroyed = true;
            foreach (Component component in obj.components)
            {
                component.destroyed = true;
            }
            foreach (Transform child in obj.transform.children)
            {
                markDestroyed(child.gameObject);
            }
        }
    }
}
