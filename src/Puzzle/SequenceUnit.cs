/*
 * Tappable piece that reports taps to its processor along with the sequence index it was given,
 * and plays its tap tween only when the processor accepts the tap.
 */
using Norvelix.Tween;
using Norvelix.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Norvelix.Puzzle
{
    public class SequenceUnit : MonoBehaviour, ISequenceUnit
    {
        public string m_tapTweenId = "ontap";

        private IPuzzleableProcessor<ISequenceUnit> m_processor;

        private CTappable m_tapHandler;

        private CTweenChainer m_tweener;

        public int SequenceIndex { get; private set; }

        public void SetupSequenceUnit(IPuzzleableProcessor<ISequenceUnit> processor, int idx)
        {
            // Must run before UpdateUnit, which relies on the tweener created here.
            m_processor = processor;
            SequenceIndex = idx;

            m_tapHandler = new CTappable(gameObject);
            m_tapHandler.AddTapEvent(OnTap);

            m_tweener = new CTweenChainer(TweenerType.Simultaneous);
            m_tweener.AddTween(gameObject, null, true);
        }

        public void UpdateUnit(float dt)
        {
            m_tweener.Update(dt);
        }

        private void OnTap(BaseEventData baseEvent)
        {
            // Taps made while a tween is playing are dropped without reaching the processor.
            if (m_tweener.IsPlaying) {
                return;
            }
            if (m_processor.Process(this)) {
                m_tweener.PlayTween(m_tapTweenId, false);
            }
        }
    }
}
