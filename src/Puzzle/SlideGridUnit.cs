/*
 * One cell of a sliding grid: it keeps the latest swipe data while the finger moves and reports it
 * to the grid processor when the swipe ends. It also exposes the sliding state and target position
 * that the processor drives.
 */
using Norvelix.Core;
using Norvelix.UI;
using UnityEngine;

namespace Norvelix.Puzzle
{
    [RequireComponent(typeof(RectTransform))]
    public class SlideGridUnit : MonoBehaviour, ISlideGridUnit, ISwipeListener
    {
        public bool m_isEmpty = false;

        public GridData m_winCondition;

        private ISlideGridProcessor m_processor;

        private CSwipeable m_swipeable;

        private RectTransform m_rectTransform;

        private SwipeEventData m_swipeData;

        public GridData GridData { get; set; }

        public RectTransform RTransform {
            get { return m_rectTransform; }
        }

        public bool IsPivot {
            get { return m_isEmpty; }
        }

        public bool IsSliding {
            get; set;
        }

        public float DeltaSlide {
            get; set;
        }

        public Vector2 NextSlidePos {
            get; set;
        }

        public void Setup(ISlideGridProcessor processor)
        {
            m_processor = processor;

            m_swipeable = new CSwipeable(gameObject);
            m_swipeable.Listener = this;

            m_rectTransform = GetComponent<RectTransform>();
        }

        public bool IsCorrectPos(int row, int col)
        {
            if (!m_isEmpty) {
                // A unit flagged empty is the pivot and counts as correct wherever it sits.
                return m_winCondition.m_row == row && m_winCondition.m_col == col;
            }
            return true;
        }

        public void OnStartSwipe(SwipeEventData swipeMov)
        {
        }

        public void OnSwiping(SwipeEventData swipeMov)
        {
            m_swipeData = swipeMov;
        }

        public void OnEndSwipe()
        {
            // Reports the data from the latest OnSwiping call; the processor refuses the slide
            // while any unit is animating or play is blocked.
            m_processor.ProcessSlide(this, m_swipeData);
        }
    }
}
