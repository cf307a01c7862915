using UnityEngine;
using UnityEngine.EventSystems;

namespace Norvelix.UI
{
    public interface ISwipeListener
    {
        void OnStartSwipe(SwipeEventData swipeMov);
        void OnSwiping(SwipeEventData swipeMov);
        void OnEndSwipe();
    }

    /// <summary>
    /// One pointer sample of a swipe. Axis is 0 for horizontal and 1 for vertical, the larger part
    /// of Delta; Direction is +1 or -1 along it in the grid's order, so right and down are +1.
    /// </summary>
    public class SwipeEventData
    {
        public Vector2 Pos { get; private set; }
        public Vector2 Delta { get; private set; }

        public SwipeEventData(Vector2 pos, Vector2 delta)
        {
            Pos = pos;
            Delta = delta;
        }

        public int Axis {
            get { return Mathf.Abs(Delta.x) >= Mathf.Abs(Delta.y) ? 0 : 1; }
        }

        public int Direction {
            get { return (Axis == 0 ? Delta.x : -Delta.y) >= 0f ? 1 : -1; }
        }
    }

    /// <summary>
    /// Makes an object swipeable: the drag on it is passed to the listener.
    /// </summary>
    public class CSwipeable
    {
        private SwipeHandler m_handler;

        public CSwipeable(GameObject go)
        {
            m_handler = go.AddComponent<SwipeHandler>();
        }

        public ISwipeListener Listener {
            get { return m_handler.m_listener; }
            set { m_handler.m_listener = value; }
        }

        public class SwipeHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
        {
            public ISwipeListener m_listener;

            public void OnBeginDrag(PointerEventData eventData)
            {
                m_listener.OnStartSwipe(new SwipeEventData(eventData.position, eventData.delta));
            }

            public void OnDrag(PointerEventData eventData)
            {
                m_listener.OnSwiping(new SwipeEventData(eventData.position, eventData.delta));
            }

            public void OnEndDrag(PointerEventData eventData)
            {
                m_listener.OnEndSwipe();
            }
        }
    }
}
