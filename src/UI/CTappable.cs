/*
 * Wraps a TapHandler added to an object. Each pointer click on that object calls every registered
 * action with the click's event data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Norvelix.UI
{
    /// <summary>
    /// Makes an object tappable: a pointer click on it calls the tap listeners.
    /// </summary>
    public class CTappable
    {
        private TapHandler m_handler;

        public CTappable(GameObject go)
        {
            // Each CTappable adds its own handler, so two on one object keep separate listener
            // lists and both fire on a click.
            m_handler = go.AddComponent<TapHandler>();
        }

        public void AddTapEvent(UnityAction<BaseEventData> action)
        {
            m_handler.m_listeners.Add(action);
        }

        public class TapHandler : MonoBehaviour, IPointerClickHandler
        {
            public List<UnityAction<BaseEventData>> m_listeners = new List<UnityAction<BaseEventData>>();

            public void OnPointerClick(PointerEventData eventData)
            {
                // Count is re-read each pass, so a listener added during a click is also called in
                // that same click. Listeners run in the order they were added.
                for (int i = 0; i < m_listeners.Count; i++) {
                    m_listeners[i](eventData);
                }
            }
        }
    }
}
