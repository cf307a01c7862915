/*
 * A swipe along one axis drains or refills an image's fill amount, and the piece counts as solved
 * once the swipe is released with the fill near a set value.
 */
using Norvelix.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Norvelix.Puzzle
{
    public class FillSwipingUnit : CSwipingUnit, IPuzzleableSolveCondition
    {
        public Image m_slideImg;

        public float m_correctFillAmount;

        public SwipeAxis m_axis;

        private int m_axisInt;

        private float m_leeway = 0.25f;

        protected override void Setup()
        {
            m_axisInt = (int)m_axis;
        }

        protected override void StartSwipe(Vector2 delta)
        {
        }

        protected override void Swiping(Vector2 delta, Vector2 deltaFromLast)
        {
            if (!m_processor.Process(this)) {
                return;
            }

            // Each unit of movement along the axis changes the fill by 0.001, opposite to the
            // motion: a step of +100 lowers the fill by 0.1, and the clamp keeps it between 0 and
            // 1.
            var addAmt = deltaFromLast[m_axisInt] * 0.001f;
            float targetFillAmt = Mathf.Clamp(m_slideImg.fillAmount - addAmt, 0f, 1f);
            m_slideImg.fillAmount = targetFillAmt;
        }

        protected override void EndSwipe()
        {
            if (!m_processor.Process(this)) {
                return;
            }
        }

        public void ForceSolve()
        {
            HasSolved = true;
        }

        public bool HasSolved {
            // Solving needs the finger lifted and the fill within 0.25 of the answer, for example
            // 0.6 against an answer of 0.5.
            get { return !IsSwiping && Mathf.Abs(m_slideImg.fillAmount - m_correctFillAmount) < m_leeway; }
            // Force-solving puts the fill at the answer, so the check above then holds.
            private set { if (value) { m_slideImg.fillAmount = m_correctFillAmount; } }
        }
    }
}
