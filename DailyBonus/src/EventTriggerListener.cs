/*
 * Bridges the EventSystem's click and pointer-up calls on one GameObject to a UnityEvent for
 * clicks and a delegate for releases, which code such as the OnUpClick extension subscribes to
 * through Get.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace TORVILOR.MODULE
{
    /// <summary>
    /// Turns pointer events on its GameObject into callbacks; Get adds it once per object.
    /// </summary>
    public class EventTriggerListener : MonoBehaviour, IPointerClickHandler, IPointerUpHandler
    {
        public UnityEvent OnUnityClick = new UnityEvent();
        public Action<GameObject, PointerEventData> OnUp;

        public static EventTriggerListener Get(GameObject go)
        {
            EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
            // Reusing the existing component keeps the handlers that other callers already added.
            if (!listener)
            {
                listener = go.AddComponent<EventTriggerListener>();
            }
            return listener;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            OnUnityClick.Invoke();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            // With no subscriber the release is ignored.
            if (OnUp != null)
            {
                OnUp(gameObject, eventData);
            }
        }
    }
}
