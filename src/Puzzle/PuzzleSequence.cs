/*
 * Runs a tap-order puzzle for the Puzzleable on the same object. StartVariant gives each child
 * unit (inactive ones too) its index in hierarchy order and builds the expected sequence from
 * m_correctOrder. UpdateVariant ticks every unit each frame. A tapped unit hands itself to
 * Process, and HasSolved is the solve condition the core polls.
 */
using Norvelix.Core;
using UnityEngine;

namespace Norvelix.Puzzle
{
    /// <summary>
    /// Sequence variant: its units, numbered in hierarchy order, must be tapped in m_correctOrder;
    /// a wrong unit starts the order over.
    /// </summary>
    [RequireComponent(typeof(Puzzleable))]
    public class PuzzleSequence : MonoBehaviour, IPuzzleableProcessor<ISequenceUnit>, IPuzzleableVariant, IPuzzleableSolveCondition
    {
        public int[] m_correctOrder;

        private IPuzzleableCore m_puzzleable;

        private ISequenceUnit[] m_units;

        private CSequence<int> m_sequence;

        public void StartVariant(ISceneStarter sceneStarter, IPuzzleableCore puzzleable)
        {
            m_puzzleable = puzzleable;
            // These indices, in hierarchy order, are the numbers that m_correctOrder must use.
            m_units = GetComponentsInChildren<ISequenceUnit>(true);
            for (int i = 0; i < m_units.Length; i++) {
                m_units[i].SetupSequenceUnit(this, i);
            }
            m_sequence = new CSequence<int>(m_correctOrder);
        }

        public void UpdateVariant(float dt)
        {
            for (int i = 0; i < m_units.Length; i++) {
                m_units[i].UpdateUnit(dt);
            }
        }

        public bool Process(ISequenceUnit unit)
        {
            if (m_puzzleable.CanPlay()) {
                // Count is checked only after a matching peek. The method returns true whenever
                // the core is playing, whether or not the unit matched.
                if (m_sequence.IsMatchPeek(unit.SequenceIndex) && m_sequence.Count() <= 0) {
                    HasSolved = true;
                }
                return true;
            }
            return false;
        }

        public void ForceSolve()
        {
            HasSolved = true;
        }

        public bool HasSolved { get; private set; }
    }
}
