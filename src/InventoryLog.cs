/*
 * Shows a single line of text in a fading panel by driving the CanvasGroup alpha through a CTween,
 * and this component is both the tween's owner and its target. ShowLog builds a fade-in,
 * optionally followed by a fade-out. The owner must call UpdateInventoryLog each frame to advance
 * it, and the tween reads and writes alpha through GetTargetData and SetTargetData.
 */
using Norvelix.Tween;
using UnityEngine;
using UnityEngine.UI;

namespace Norvelix
{
    public class InventoryLog : MonoBehaviour, ITweenTarget<TweenFadeData>
    {
        public Text m_text;
        public CanvasGroup m_canvasGroup;
        private readonly float FadeDuration = 0.2f;
        private CTween<TweenFadeData> m_fadingTween;

        public void ShowLog(string text, bool shouldAutoHide = false)
        {
            m_text.text = text;
            // Fade in over 0.2s; with auto-hide it then fades out over 0.8s after a 1s delay.
            var tweenData = new TweenLerpData[shouldAutoHide ? 2 : 1];
            tweenData[0] = new TweenLerpData(0f, 1f, FadeDuration, 0f);
            if (shouldAutoHide)
                tweenData[1] = new TweenLerpData(1f, 0f, FadeDuration * 4f, 1f);
            // Replacing the field abandons any fade still running, so a new message restarts from
            // alpha 0.
            m_fadingTween = new CTween<TweenFadeData>(this, tweenData);
        }

        public void SetVisible(bool flag)
        {
            m_fadingTween = null;
            m_canvasGroup.alpha = (flag)? 1f : 0f;
        }

        public void UpdateInventoryLog(float dt)
        {
            if (m_fadingTween != null && !m_fadingTween.UpdateTween(dt))
                m_fadingTween = null;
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
