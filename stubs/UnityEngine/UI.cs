// Stand-in for the Unity engine (no renderer): UI components, events and pointer input.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        List<Action> listeners = new List<Action>();
        public void AddListener(Action call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() { foreach (var l in listeners.ToList()) l(); }

        internal UnityEvent Copy()
        {
            var e = (UnityEvent)MemberwiseClone();
            e.listeners = new List<Action>(listeners);
            return e;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public GameObject pointerPress;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }

    public class EventSystem : MonoBehaviour
    {
        // A finger's tap on go: down, up and click, each to the nearest object up the hierarchy that handles it.
        // An object whose Graphic is not a raycast target, or that is inactive, does not take the tap.
        public static bool Click(GameObject go)
        {
            var graphic = go ? go.GetComponent<UI.Graphic>() : null;
            if (!go || !go.activeInHierarchy || graphic && !graphic.raycastTarget) return false;
            var data = new PointerEventData { pointerPress = go };
            Send<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            Send<IPointerUpHandler>(go, h => h.OnPointerUp(data));
            Send<IPointerClickHandler>(go, h => h.OnPointerClick(data));
            return true;
        }

        static void Send<T>(GameObject go, Action<T> send)
        {
            for (var t = go.transform; t; t = t.parent)
            {
                var handlers = t.gameObject.components.OfType<T>().Where(h => !(h is Behaviour b) || b.enabled).ToList();
                if (handlers.Count == 0) continue;
                handlers.ForEach(send);
                return;
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;

        public void SetNativeSize()
        {
            // The size here is the texture's full width and height, unlike Unity, which scales
            // them by uvRect and also sets anchorMax to anchorMin.
            if (texture) rectTransform.sizeDelta = new Vector2(texture.width, texture.height);
        }
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public Font font;
    }

    public class Button : Behaviour, IPointerClickHandler
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;

        public void OnPointerClick(PointerEventData eventData)
        {
            // Any click invokes here, unlike Unity, which acts only on the left pointer button.
            if (interactable && gameObject.activeInHierarchy) onClick.Invoke();
        }
    }

    public class InputField : Behaviour
    {
        public string text = string.Empty;
    }

    public class LayoutElement : Behaviour
    {
        /// <summary>
        /// All six start at 0 here, unlike Unity, where each starts at -1, meaning unset.
        /// </summary>
        public float minWidth, minHeight, preferredWidth, preferredHeight, flexibleWidth, flexibleHeight;
    }

    public class Outline : Behaviour
    {
        public Color effectColor = new Color(0, 0, 0, 0.5f);
        public Vector2 effectDistance = new Vector2(1, -1);
    }
}
