using Tween = Norvelix.Tween;
using UnityEngine;

namespace Norvelix.Puzzle
{
    public class SliderUnit : CSwipingUnit, IPuzzleableSolveCondition
    {
        public Vector2 m_min;
        public Vector2 m_max;
        public SwipeAxis m_axis;
        public Vector2 m_correctPos;

        private int m_axisInt;
        private float m_t;
        private float m_speed = 0.005f;
        private readonly float m_leeway = 25f;

        protected override void Setup()
        {
            m_axisInt = (int)m_axis;
            
            var pos = m_target.Pos();
            var playerToMinDist = Vector2.Distance(pos, m_min);
            var totalDist = Vector2.Distance(m_min, m_max);
            // m_t is the fraction of the way from m_min to m_max. For example, a target 50 from
            // m_min on a 200-long track gives 0.25.
            m_t = (playerToMinDist / totalDist);
        }

        protected override void StartSwipe(Vector2 delta) {}

        protected override void Swiping(Vector2 delta, Vector2 deltaFromLast)
        {
            if (!m_processor.Process(this))
            {
                return;
            }

            // The Vector2 indexer accepts only 0 or 1, so m_axis must map to x or y. The pointer's
            // move since the last frame is added, and m_t is kept to [0,1], so the target stops at
            // the ends and turns back as soon as the pointer does.
            m_t = Mathf.Clamp01(m_t + deltaFromLast[m_axisInt] * m_speed);
            m_target.SetPos(Vector2.Lerp(m_min, m_max, m_t));
        }

        protected override void EndSwipe() { 
            // Solved when the target ends within 25 units of m_correctPos.
            HasSolved = Vector2.Distance(Target.Pos(), m_correctPos) <= m_leeway;
        }

        public void ForceSolve() { }
        public bool HasSolved { get; private set; }
	}
}
