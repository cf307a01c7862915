/*
 * Turns an object's local z rotation from its angle at Start to a target angle over a duration.
 * Each extra loop adds a pass that plays in the opposite direction. UpdateTween must be called
 * each frame after Start, and it returns false once all passes have ended.
 */
using UnityEngine;

namespace Norvelix.Tween
{
    public enum Easing
    {
        Linear
    }

    public enum Loop
    {
        Yoyo
    }

    public interface ITween
    {
        bool UpdateTween(float dt);
        ITween SetLoop(int count, Loop loop);
        ITween SetCompleteCallback(System.Action callback);
        ITween Start();
    }

    /// <summary>
    /// Turns an object's z rotation to an angle; each yoyo loop plays the turn back once more.
    /// </summary>
    public class CTweenRotation : ITween
    {
        private Transform m_transform;
        private float m_from;
        private float m_to;
        private float m_duration;
        private int m_loopCount;
        private System.Action m_callback;
        private float m_time;
        private bool m_isRunning;

        public CTweenRotation(GameObject go, float angle, float duration, Easing easing)
        {
            m_transform = go.transform;
            m_to = angle;
            m_duration = duration;
        }

        public ITween SetLoop(int count, Loop loop)
        {
            m_loopCount = count;
            return this;
        }

        public ITween SetCompleteCallback(System.Action callback)
        {
            m_callback = callback;
            return this;
        }

        public ITween Start()
        {
            // The start angle is read here, not in the constructor, so a later Start turns from
            // wherever the object then stands.
            m_from = m_transform.localEulerAngles.z;
            m_time = 0f;
            m_isRunning = true;
            return this;
        }

        /// <summary>
        /// False once the last pass has ended; the callback runs then, once.
        /// </summary>
        public bool UpdateTween(float dt)
        {
            // Before Start, or after the last pass, nothing moves.
            if (!m_isRunning) {
                return false;
            }
            m_time += dt;
            // With count 1 and duration 2, passes is 2 and total is 4. At time 2.5, pass is 1 and
            // t is 0.25, flipped to 0.75, so the angle heads back toward m_from.
            int passes = m_loopCount + 1;
            float total = m_duration * passes;
            // Past the end, the last pass is used with t at 1. With an odd count, that pass is
            // odd, so the object ends at m_from; with an even count, it ends at m_to.
            int pass = passes - 1;
            float t = 1f;
            if (m_time < total) {
                pass = (int)(m_time / m_duration);
                t = m_time / m_duration - pass;
            }
            // Odd passes play the turn back.
            if (pass % 2 == 1) {
                t = 1f - t;
            }
            var angles = m_transform.localEulerAngles;
            angles.z = Mathf.Lerp(m_from, m_to, t);
            m_transform.localEulerAngles = angles;

            // m_isRunning goes false before the callback, so later calls stop at the first check
            // and the callback runs only once.
            if (m_time >= total) {
                m_isRunning = false;
                if (m_callback != null) {
                    m_callback();
                }
            }
            return m_isRunning;
        }
    }
}
