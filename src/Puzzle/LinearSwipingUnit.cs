/*
 * Drags the target along one axis within a min to max range, and moves it only when the processor
 * accepts the proposed position.
 */
using UnityEngine;

namespace Norvelix.Puzzle
{
    public class LinearSwipingUnit : CSwipingUnit
    {
        public float m_min;

        public float m_max;

        public SwipeAxis m_axis;

        private int m_axisInt;

        protected override void Setup()
        {
            m_axisInt = (int)m_axis;
        }

        protected override void StartSwipe(Vector2 delta)
        {
        }

        protected override void Swiping(Vector2 delta, Vector2 deltaFromLast)
        {
            Vector2 lastPos = m_target.Pos();
            // Adding the pointer's offset sets this axis to the pointer's own coordinate, so the
            // piece follows the finger; for example, position 50 with offset 30 and a max of 60
            // gives 60.
            lastPos[m_axisInt] += delta[m_axisInt];
            lastPos[m_axisInt] = lastPos[m_axisInt].Clamp(m_min, m_max);
            NextSwipePos = lastPos;
            if (m_processor.Process(this)) {
                m_target.SetPos(NextSwipePos);
            }
        }

        protected override void EndSwipe()
        {
        }
    }
}
