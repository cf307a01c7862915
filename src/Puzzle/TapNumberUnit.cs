/*
 * Shows a number that steps up by one on each tap the processor accepts, and compares it with
 * m_correctNumber. SetupTappingUnit must run first, because it stores the processor, shows the
 * starting value and registers the tap handler. m_initialNumber holds the current value, not just
 * the starting one.
 */
using Norvelix.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Norvelix.Puzzle
{ 
    public class TapNumberUnit : MonoBehaviour, ITappingUnit, IPuzzleableSolveCondition, IPuzzleableUnit
    {
        public Text m_text;
        public int m_maxNumber;
        public int m_initialNumber;
        public int m_correctNumber;

        private IPuzzleableProcessor<ITappingUnit> m_processor;
        private CTappable m_tapHandler;

        public void SetupTappingUnit(IPuzzleableProcessor<ITappingUnit> processor)
        {
            m_processor = processor;
            UpdateText();

            m_tapHandler = new CTappable(gameObject);
            m_tapHandler.AddTapEvent(OnTap);
        }

        public void UpdateUnit(float dt) {} 

        public void ForceSolve()
        {
            // Sets the value and text directly, without going through the processor, so HasSolved
            // turns true at once.
            m_initialNumber = m_correctNumber;
            m_text.text = m_initialNumber.ToString();
        }
        public bool HasSolved { get { return m_initialNumber == m_correctNumber; } }

        private void OnTap(BaseEventData baseEvent)
        {
            if (m_processor.Process(this))
            {
                m_initialNumber++;
                // With m_maxNumber 9 the value runs 9 to 10 and wraps to 0, so it cycles through 0
                // to 9.
                if (m_initialNumber > m_maxNumber)
                {
                    m_initialNumber = 0;
                }

                UpdateText();
            }
        }

        private void UpdateText()
        {
            m_text.text = m_initialNumber.ToString();
        }
	}
}
