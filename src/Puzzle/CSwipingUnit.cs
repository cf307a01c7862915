/*
 * Base for swipe-driven puzzle pieces: it turns screen-space swipe events on the target rect into
 * offsets in root-canvas anchored space and hands them to abstract hooks that subclasses fill in.
 * Setup must run first, because it stores the processor, finds the canvas rect and attaches the
 * swipe handler. Subclasses set NextSwipePos so the processor can vet a move before it happens.
 */
using Norvelix.UI;
using UnityEngine;

namespace Norvelix.Puzzle
{
    public abstract class CSwipingUnit : MonoBehaviour, ISwipingUnit, ISwipeListener
    {
        public RectTransform m_target;

        public bool IsSwiping { get; private set; }

        protected IPuzzleableProcessor<ISwipingUnit> m_processor;

        private CSwipeable m_swipeable;
        private RectTransform m_canvasRt;

        public virtual void Setup(IPuzzleableProcessor<ISwipingUnit> processor)
        {
            m_processor = processor;
            m_canvasRt = Target.GetRootCanvasScalerRectTransform(true);
            m_swipeable = new CSwipeable(m_target.gameObject);
            m_swipeable.Listener = this;
            Setup();
        }
        protected abstract void Setup();

        public RectTransform Target {
            get {
                return m_target;
            }
        }

        public Vector2 NextSwipePos { get; protected set; }

        public void OnStartSwipe(SwipeEventData swipeMov)
        {
            IsSwiping = true;
            // Converting into the root canvas rect puts the pointer in the same space as
            // Target.Pos(), so the difference is the pointer's offset from the target.
            var swipePos = m_canvasRt.ScreenToAnchoredPos(swipeMov.Pos);
            StartSwipe(swipePos - Target.Pos());
        }
        protected abstract void StartSwipe(Vector2 delta);

        public void OnSwiping(SwipeEventData swipeMov)
        {
            var swipePos = m_canvasRt.ScreenToAnchoredPos(swipeMov.Pos);
            Swiping(swipePos - Target.Pos(), swipeMov.Delta);
        }
        protected abstract void Swiping(Vector2 deltaFromPos, Vector2 deltaFromLast);

        public void OnEndSwipe()
        {
            IsSwiping = false;
            EndSwipe();
        }
        protected abstract void EndSwipe();
    }
}
