/*
 * Turns taps on a round dial into digits and checks them against a sequence. SetupTappingUnit must
 * run before any tap or UpdateUnit call, because it stores the processor, the rect transforms and
 * the tap handler, and builds the sequence from m_correctDigits. A tap's position is turned into
 * an angle around the dial's centre, and that angle gives a digit. The tap also starts a rotation
 * tween that UpdateUnit advances until it finishes. When the tween completes, the digit is tested
 * against the sequence.
 */
using Norvelix.Tween;
using Norvelix.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Norvelix.Puzzle
{
    [System.Serializable]
    public class AnimUnitData
    {
        public Sprite m_clip;
        public bool m_shouldFlipX;
    }
	
    [RequireComponent(typeof(RectTransform))]
    public class TapDialUnit : MonoBehaviour, ITappingUnit, IPuzzleableSolveCondition, IPuzzleableUnit
    {
        public int[] m_correctDigits;
        public int m_maxDigit;

        private IPuzzleableProcessor<ITappingUnit> m_processor;
        private RectTransform m_rectTransform;
        private RectTransform m_canvasRt;
        private CTappable m_tapHandler;
        private ITween m_tweenRotation;
        private CSequence<int> m_sequence;

        public void SetupTappingUnit(IPuzzleableProcessor<ITappingUnit> processor)
        {
            m_processor = processor;

            m_rectTransform = GetComponent<RectTransform>();
            m_canvasRt = m_rectTransform.GetRootCanvasScalerRectTransform();

            m_tapHandler = new CTappable(gameObject);
            m_tapHandler.AddTapEvent(OnTap);

            m_sequence = new CSequence<int>(m_correctDigits);
        }

        public void UpdateUnit(float dt)
        {
            if (m_tweenRotation != null)
            {
                // Clearing the finished tween is what lets OnTap accept the next tap.
                if (!m_tweenRotation.UpdateTween(dt))
                {
                    m_tweenRotation = null;
                }
            }
        }

        public void ForceSolve()
        {
        } 
        public bool HasSolved { get; private set; }

        private void OnTap(BaseEventData baseEvent)
        {
            // Taps are dropped while a rotation plays, so only one digit is handled per animation.
            if (m_tweenRotation != null)
            {
                return;
            }

            if (!m_processor.Process(this))
            {
                return;
            }

            var ped = baseEvent as PointerEventData;
            var screenPos = m_canvasRt.ScreenToAnchoredPos(ped.position);
            var toTapVec = (screenPos - m_rectTransform.Pos());
            var angle = MathExtensions.AngleBetween(toTapVec.x, toTapVec.y, 0);
            const float totalAngle = 360;
            var digitAngle = totalAngle / m_maxDigit;
            // With m_maxDigit 10 each sector is 36 degrees. An angle of 100 gives 100/36 = 2.77,
            // so the digit is 2 + 1 = 3. An angle of 330 gives 9 + 1 = 10, which the check below
            // wraps to 0.
            int digit = (int) (angle / digitAngle) + 1;
            if (digit >= m_maxDigit)
            {
                digit = 0;
            }

            // The dial turns by -angle, and the duration grows with the angle (180 gives 0.36)
            // before the yoyo loop plays.
            m_tweenRotation = new CTweenRotation(gameObject, -angle, angle * 0.002f, Easing.Linear)
                .SetLoop(1, Loop.Yoyo)
                .SetCompleteCallback(() =>
                {
                    // The digit is captured per tap. HasSolved becomes true only when the digit
                    // matches the sequence and Count reports nothing left, and nothing here sets
                    // it back to false.
                    if (m_sequence.IsMatchPeek(digit) && m_sequence.Count() <= 0)
                    {
                        HasSolved = true;
                    }
                })
                .Start();
        }
	}
}
