/*
 * Minimal processor for swipe units: it sets up the listed units, then accepts every swipe step
 * while the puzzle can be played, playing the swipe sound each time. It has no solve condition and
 * no per-frame work.
 */
using Norvelix.Core;
using UnityEngine;

namespace Norvelix.Puzzle
{
    public class PuzzleSwiping : MonoBehaviour, IPuzzleableProcessor<ISwipingUnit>, IPuzzleableVariant
    {
        public CSwipingUnit[] m_units;

        public SfxData m_swipeSound = null;

        private IPuzzleableCore m_puzzleable;

        private SfxManager m_sfxManager;

        public void StartVariant(ISceneStarter sceneStarter, IPuzzleableCore puzzleable)
        {
            m_puzzleable = puzzleable;
            for (int i = 0; i < m_units.Length; i++) {
                m_units[i].Setup(this);
            }

            m_sfxManager = sceneStarter.Engine.GetSystem<AudioManager>().Sfx;
        }

        public void UpdateVariant(float dt)
        {
        }

        public bool Process(ISwipingUnit unit)
        {
            // The swipe units call this on each swiping step, so the sound request repeats while
            // the finger moves.
            if (m_puzzleable.CanPlay()) {
                m_sfxManager.PlaySound(m_swipeSound, true);
                return true;
            }
            return false;
        }
    }
}
