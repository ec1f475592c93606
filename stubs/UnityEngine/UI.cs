// Stand-in for the Unity engine's UI, events and TextMeshPro, written for this project; not Unity's code.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private System.Action listeners;

        public void AddListener(System.Action call) { listeners += call; }
        public void Invoke() { listeners?.Invoke(); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour, IPointerClickHandler
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();

        /// <summary>
        /// Runs onClick on any click; Unity's Button ignores clicks that are not the left button,
        /// and clicks while it is inactive or not interactable.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            onClick.Invoke();
        }
    }

    public class GraphicRaycaster : MonoBehaviour
    {
        /// <summary>
        /// Adds every active, enabled raycast-target Graphic under this canvas whose rectangle holds
        /// the point, topmost (latest in the hierarchy) first.
        /// </summary>
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            List<RaycastResult> hits = new List<RaycastResult>();
            collect(gameObject, eventData.position, hits);
            hits.Reverse();
            resultAppendList.AddRange(hits);
        }

        private static void collect(GameObject obj, Vector2 point, List<RaycastResult> hits)
        {
            if (!obj.activeSelf)
            {
                return;
            }
            Graphic graphic = obj.GetComponent<Graphic>();
            // Treats the RectTransform's position as the rectangle's centre and sizeDelta as its
            // size, ignoring pivot, anchors and scale, which Unity's raycaster takes into account.
            if (graphic != null && graphic.enabled && graphic.raycastTarget && obj.transform is RectTransform rect
                && Mathf.Abs(point.x - rect.position.x) <= rect.sizeDelta.x / 2 && Mathf.Abs(point.y - rect.position.y) <= rect.sizeDelta.y / 2)
            {
                hits.Add(new RaycastResult { gameObject = obj });
            }
            foreach (Transform child in obj.transform)
            {
                collect(child.gameObject, point, hits);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;

        private void Awake()
        {
            current = this;
        }

        // On a left press, the nearest click handler at or above the top hit of all active canvases.
        private void Update()
        {
            // Fires on the press itself; Unity runs a click handler on release, and only over the
            // object the press hit.
            if (!Input.GetMouseButtonDown(0))
            {
                return;
            }
            PointerEventData data = new PointerEventData(this);
            data.position = Input.mousePosition;
            List<RaycastResult> hits = new List<RaycastResult>();
            List<GameObject> objects = PlayerLoop.activeObjects();
            for (int i = objects.Count - 1; i >= 0; i--)
            {
                objects[i].GetComponent<UI.GraphicRaycaster>()?.Raycast(data, hits);
            }
            for (Transform hit = hits.Count > 0 ? hits[0].gameObject.transform : null; (object)hit != null; hit = hit.parent)
            {
                if (hit.GetComponent<IPointerClickHandler>() != null)
                {
                    hit.GetComponent<IPointerClickHandler>().OnPointerClick(data);
                    return;
                }
            }
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text;

        public void SetText(string sourceText)
        {
            text = sourceText;
        }
    }
}
