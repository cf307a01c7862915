/*
 * Rotates a dial by swipe and checks it against a target angle. While a swipe runs and the
 * processor accepts this unit, the target's rotation is set from the angle of the swipe delta plus
 * m_angleOffset. The solved state is recomputed once in Setup and again at the end of each
 * accepted swipe.
 */
using Norvelix.Tween;
using UnityEngine;

namespace Norvelix.Puzzle
{
    public class CircularSwipingUnit : CSwipingUnit, IPuzzleableSolveCondition
    {
        public float m_angleOffset;
        public float m_correctRotation;
        /// <summary>
        /// Tolerance in degrees; the check is strict, so a dial exactly 10 degrees off is not
        /// solved.
        /// </summary>
        public float m_leeway = 10f;

        protected override void Setup()
        {
            CheckHasSolved();
        }

        protected override void StartSwipe(Vector2 delta) {}

        protected override void Swiping(Vector2 delta, Vector2 deltaFromLast)
        {
            if (!m_processor.Process(this))
            {
                return;
            }
            // Uses delta rather than deltaFromLast, so the rotation is set outright from the swipe
            // delta each frame instead of added to.
            var angle = MathExtensions.AngleBetween(delta.x, delta.y, m_angleOffset);
            Target.SetRotation(angle);
        }


        protected override void EndSwipe()
        {
            if (!m_processor.Process(this))
            {
                return;
            }

            CheckHasSolved();
        }

        public void ForceSolve() { HasSolved = true; }
        public bool HasSolved { get; private set; }

        private void CheckHasSolved() {
            // A negative m_correctRotation means any final rotation counts as solved.
            if (m_correctRotation < 0)
            {
                HasSolved = true;
            }
            else
            {
                var rot = Target.Rotation();
                // The % 360 maps a full turn of 360 to 0; the difference is wrapped into
                // [-180, 180], so 355 is 5 away from 0.
                var actualAngle = rot.ClampAngle(0, 360) % 360;
                HasSolved = Mathf.Abs((m_correctRotation - actualAngle).ClampAngle(-180, 180)) < m_leeway;
            }
        }
	}
}
