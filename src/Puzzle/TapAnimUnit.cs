/*
 * Tappable image that steps through a list of sprite clips each time the processor accepts a tap,
 * bouncing between the two ends of the list. It counts as solved when the current clip index
 * equals the correct one.
 */
using Norvelix.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Norvelix.Puzzle
{
    [RequireComponent(typeof(Image))]
    public class TapAnimUnit : MonoBehaviour, ITappingUnit, IPuzzleableSolveCondition
    {
        public int m_correctIdx = 0;

        public int m_initIdx = 0;

        public AnimUnitData[] m_animData;

        private Image m_image;

        private IPuzzleableProcessor<ITappingUnit> m_processor;

        private int m_curIdx;

        private CTappable m_tappable;

        private int m_delta = 1;

        public void SetupTappingUnit(IPuzzleableProcessor<ITappingUnit> processor)
        {
            m_processor = processor;
            m_image = GetComponent<Image>();
            m_tappable = new CTappable(gameObject);
            m_tappable.AddTapEvent(OnTap);
            // Backing off one step lets SetNextClip's increment land on m_initIdx; for example, an
            // initial index of 2 starts at 1 and then becomes 2.
            m_curIdx = m_initIdx - m_delta;
            SetNextClip();
        }

        public void UpdateUnit(float dt)
        {
        }

        public void ForceSolve()
        {
        }

        public bool HasSolved {
            get {
                return m_correctIdx == m_curIdx;
            }
        }

        private void SetNextClip()
        {
            m_curIdx += m_delta;
            // Passing either end reverses direction and steps back twice. With 3 clips the order
            // runs 0,1,2,1,0,1 and the end clips are never repeated. With only one clip the index
            // stays at 0.
            if (m_curIdx >= m_animData.Length || m_curIdx < 0) {
                m_delta *= -1;
                m_curIdx = Mathf.Clamp(m_curIdx + m_delta * 2, 0, m_animData.Length - 1);
            }
            var animData = m_animData[m_curIdx];

            m_image.sprite = animData.m_clip;
            m_image.SetNativeSize();
            // A negative x scale mirrors the sprite when the clip asks for a flip.
            m_image.rectTransform.SetScale(new Vector2(animData.m_shouldFlipX ? -1f : 1f, 1f));
        }

        private void OnTap(BaseEventData data)
        {
            // The clip advances only when the processor lets the tap through, so taps made while
            // play is blocked leave the index unchanged.
            if (m_processor.Process(this)) {
                SetNextClip();
            }
        }
    }
}
