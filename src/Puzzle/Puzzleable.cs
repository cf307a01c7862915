/*
 * Drives a puzzle through Playing, Solving and Done. StartPuzzleable must run before
 * UpdatePuzzleable. It sets up the observers, starts the variant on this object, and then collects
 * the solve conditions. UpdatePuzzleable then ticks the variant and the observers each frame. It
 * moves to Solving once every condition holds, and back to Playing if one stops holding. It
 * reaches Done once every observer reports that its solving work has finished. Done has no way
 * out.
 */
using Norvelix.Core;
using UnityEngine;

namespace Norvelix.Puzzle
{
    /// <summary>
    /// The core of a puzzle: starts the variant on its object, and moves from playing to solving
    /// once every solve condition under it holds, telling the observers under it at each step.
    /// </summary>
    public class Puzzleable : MonoBehaviour, IPuzzleableCore
    {
        private enum State
        {
            Playing,
            Solving,
            Done
        }

        private State m_state;
        private IPuzzleableVariant m_variant;
        private IPuzzleableStateObserver[] m_observers;
        private IPuzzleableSolveCondition[] m_conditions;

        public bool IsSolving {
            get { return m_state == State.Solving; }
        }

        public bool CanPlay()
        {
            return m_state == State.Playing;
        }

        public void StartPuzzleable(ISceneStarter sceneStarter, IPuzzleEntity puzzleEntity)
        {
            m_observers = GetComponentsInChildren<IPuzzleableStateObserver>(true);
            for (int i = 0; i < m_observers.Length; i++) {
                m_observers[i].SetupStateObserver(sceneStarter, puzzleEntity);
            }

            // The variant must be on this object itself, not on a child.
            m_variant = GetComponent<IPuzzleableVariant>();
            m_variant.StartVariant(sceneStarter, this);
            // Taken after the variant has set its units up, since units read their first state
            // there.
            m_conditions = GetComponentsInChildren<IPuzzleableSolveCondition>(true);

            // Conditions that already hold at start, for example from a restored state, go
            // straight to Done. Observers then get OnPuzzleableComplete without ever seeing
            // Solving.
            if (HasSolvedAll()) {
                m_state = State.Done;
                foreach (var observer in m_observers) {
                    observer.OnPuzzleableComplete();
                }
            }
            else {
                m_state = State.Playing;
                foreach (var observer in m_observers) {
                    observer.OnPuzzleableIncomplete();
                }
            }
        }

        public void UpdatePuzzleable(float dt)
        {
            m_variant.UpdateVariant(dt);
            foreach (var observer in m_observers) {
                observer.UpdatePuzzleableStateObserver(dt);
            }

            // Nothing here leaves Done. Variant and observer updates above still run in that
            // state.
            if (m_state == State.Playing && HasSolvedAll()) {
                m_state = State.Solving;
                foreach (var observer in m_observers) {
                    observer.OnPuzzleableStartSolved();
                }
            }
            else if (m_state == State.Solving) {
                // A condition that drops during solving sends the puzzle back to Playing, and the
                // solve restarts from OnPuzzleableStartSolved later.
                if (!HasSolvedAll()) {
                    m_state = State.Playing;
                    foreach (var observer in m_observers) {
                        observer.OnPuzzleableUnsolved();
                    }
                    return;
                }
                // Every observer is asked each frame until all of them are done.
                bool isDone = true;
                foreach (var observer in m_observers) {
                    // &= does not short-circuit, so every observer is still called after one
                    // returns false. With two observers returning true and false, isDone is false
                    // and both are asked again next frame.
                    isDone &= observer.OnPuzzleableSolving();
                }
                if (isDone) {
                    m_state = State.Done;
                    foreach (var observer in m_observers) {
                        observer.OnPuzzleableDoneSolving();
                    }
                }
            }
        }

        /// <summary>
        /// An empty list of conditions counts as solved. Since the search includes this object, a
        /// variant that is also a condition, such as PuzzleSequence, is among them.
        /// </summary>
        private bool HasSolvedAll()
        {
            foreach (var condition in m_conditions) {
                if (!condition.HasSolved) {
                    return false;
                }
            }
            return true;
        }
    }
}
