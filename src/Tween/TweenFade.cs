/*
 * Fades a CanvasGroup's alpha through a list of steps, each with its own duration and delay. Play
 * reads the current alpha, builds the steps and starts a CTween that writes back through
 * GetTargetData and SetTargetData. UpdateTween advances it each frame, and IsPlaying is true until
 * the last step ends or Stop is called.
 */
using UnityEngine;

namespace Norvelix.Tween
{
    /// <summary>
    /// The id of a tween and the timing of a fade.
    /// </summary>
    [System.Serializable]
    public class TweenData
    {
        public string m_id;
        public float m_duration;
        public float m_delay;
    }

    [System.Serializable]
    public class FadeData
    {
        public float m_alpha;
        public TweenData m_tweenData;

        public FadeData(float alpha, TweenData tweenData)
        {
            m_alpha = alpha;
            m_tweenData = tweenData;
        }
    }

    public enum TargetType
    {
        CanvasGroup
    }

    /// <summary>
    /// Fades its CanvasGroup's alpha through the FadeData steps, each with its own timing.
    /// </summary>
    public class TweenFade : MonoBehaviour, ITweenTarget<TweenFadeData>
    {
        public TargetType m_type;
        public TweenData m_tweenData = new TweenData();
        public FadeData[] m_fadeData;
        [Tooltip("each fade starts from the other end of its target alpha")]
        public bool m_shouldFlipOnStart;

        private CanvasGroup m_canvasGroup;
        private CTween<TweenFadeData> m_tween;

        public string TweenId {
            get { return m_tweenData.m_id; }
        }

        public bool IsPlaying {
            get { return m_tween != null; }
        }

        public void Play()
        {
            // The group is fetched here, so GetTargetData and SetTargetData work only after Play.
            m_canvasGroup = GetComponent<CanvasGroup>();
            var steps = new TweenLerpData[m_fadeData.Length];
            // The first step starts from the current alpha, and each later step starts from the
            // previous step's target.
            float from = m_canvasGroup.alpha;
            for (int i = 0; i < steps.Length; i++) {
                float to = m_fadeData[i].m_alpha;
                // With alphas [0, 1] and flipping on, the steps run 1 to 0, then 0 to 1. With [1],
                // the fade runs 0 to 1 whatever the alpha was before.
                if (m_shouldFlipOnStart) {
                    from = 1f - to;
                }
                steps[i] = new TweenLerpData(from, to, m_fadeData[i].m_tweenData.m_duration, m_fadeData[i].m_tweenData.m_delay);
                from = to;
            }
            // Replacing the tween restarts the whole fade from its first step.
            m_tween = new CTween<TweenFadeData>(this, steps);
        }

        public void UpdateTween(float dt)
        {
            if (m_tween != null && !m_tween.UpdateTween(dt)) {
                // Dropping the finished tween is what makes IsPlaying false.
                m_tween = null;
            }
        }

        public void Stop()
        {
            // The alpha stays wherever the fade left it.
            m_tween = null;
        }

        public TweenFadeData GetTargetData(TweenFadeData data)
        {
            data.TargetData = new float[] { m_canvasGroup.alpha };
            return data;
        }

        public void SetTargetData(TweenFadeData data)
        {
            m_canvasGroup.alpha = data.TargetData[0];
        }
    }
}
