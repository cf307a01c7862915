namespace Norvelix.Tween
{
    /// <summary>
    /// One step of a tween: after delay, from..to over duration.
    /// </summary>
    public struct TweenLerpData
    {
        public float m_from;
        public float m_to;
        public float m_duration;
        public float m_delay;

        public TweenLerpData(float from, float to, float duration, float delay)
        {
            m_from = from;
            m_to = to;
            m_duration = duration;
            m_delay = delay;
        }
    }

    /// <summary>
    /// Runs its steps in turn, writing each value to the target's TargetData[0].
    /// </summary>
    public class CTween<T> where T : TweenFadeData, new()
    {
        private ITweenTarget<T> m_target;
        private TweenLerpData[] m_steps;
        private int m_step;
        private float m_time;

        public CTween(ITweenTarget<T> target, TweenLerpData[] steps)
        {
            m_target = target;
            m_steps = steps;
        }

        /// <summary>
        /// False once the last step has ended.
        /// </summary>
        public bool UpdateTween(float dt)
        {
            if (m_step >= m_steps.Length) {
                return false;
            }
            var step = m_steps[m_step];
            m_time += dt;
            if (m_time < step.m_delay) {
                return true;
            }

            float t = step.m_duration > 0f ? (m_time - step.m_delay) / step.m_duration : 1f;
            var data = m_target.GetTargetData(new T());
            data.TargetData[0] = UnityEngine.Mathf.Lerp(step.m_from, step.m_to, t);
            m_target.SetTargetData(data);
            if (t >= 1f) {
                m_step++;
                m_time = 0f;
            }
            return m_step < m_steps.Length;
        }
    }
}
