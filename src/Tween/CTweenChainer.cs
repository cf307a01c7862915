/*
 * Collects TweenFade components from objects and plays all those sharing an id together. Update
 * must be called each frame to advance them, and IsPlaying stays true while any collected tween
 * runs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix.Tween
{
    public enum TweenerType
    {
        Simultaneous
    }

    /// <summary>
    /// The tween components of some objects, played by id; those of one id play at once.
    /// </summary>
    public class CTweenChainer
    {
        private List<TweenFade> m_tweens = new List<TweenFade>();

        public CTweenChainer(TweenerType type)
        {
        }

        public bool IsPlaying {
            get { return m_tweens.Exists(t => t.IsPlaying); }
        }

        public CTweenChainer AddTween(GameObject go, System.Predicate<TweenFade> filter = null, bool includeChildren = false)
        {
            var tweens = includeChildren ? go.GetComponentsInChildren<TweenFade>(true) : go.GetComponents<TweenFade>();
            // With no filter, every tween found is added.
            m_tweens.AddRange(filter == null ? tweens : System.Array.FindAll(tweens, filter));
            return this;
        }

        /// <summary>
        /// With isInstant, the tweens jump to their end at once.
        /// </summary>
        public void PlayTween(string id, bool isInstant = false)
        {
            // Tweens of other ids are left untouched, even if already playing.
            foreach (var tween in m_tweens.FindAll(t => t.TweenId == id)) {
                tween.Play();
                if (isInstant) {
                    // Each call with float.MaxValue finishes exactly one fade step, because the
                    // step's time jumps past its delay and duration. The loop therefore runs once
                    // per step, and the final alpha is set in this frame.
                    while (tween.IsPlaying) {
                        tween.UpdateTween(float.MaxValue);
                    }
                }
            }
        }

        public void Update(float dt)
        {
            // Idle tweens return at once, so ticking every collected tween is harmless.
            for (int i = 0; i < m_tweens.Count; i++) {
                m_tweens[i].UpdateTween(dt);
            }
        }

        public void Stop()
        {
            for (int i = 0; i < m_tweens.Count; i++) {
                m_tweens[i].Stop();
            }
        }
    }
}
