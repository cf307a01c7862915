/*
 * Collects every tapping unit among the children, inactive ones included, hands each one this
 * processor and ticks them every frame. Process lets a tap through, with a sound, whenever the
 * puzzle can be played.
 */
using Norvelix.Core;
using UnityEngine;

namespace Norvelix.Puzzle
{
    [RequireComponent(typeof(Puzzleable))]
    public class PuzzleTapping : MonoBehaviour, IPuzzleableProcessor<ITappingUnit>, IPuzzleableVariant
    {
        public SfxData m_tapSound = null;

        private ITappingUnit[] m_tappingUnits;

        private IPuzzleableCore m_puzzleable;

        private SfxManager m_sfxManager;

        public void StartVariant(ISceneStarter sceneStarter, IPuzzleableCore puzzleable)
        {
            m_puzzleable = puzzleable;
            // Units are gathered once at start, so children added later get no setup and no
            // updates.
            m_tappingUnits = GetComponentsInChildren<ITappingUnit>(true);
            for (int i = 0; i < m_tappingUnits.Length; i++) {
                m_tappingUnits[i].SetupTappingUnit(this);
            }

            m_sfxManager = sceneStarter.Engine.GetSystem<AudioManager>().Sfx;
        }

        public void UpdateVariant(float dt)
        {
            for (int i = 0; i < m_tappingUnits.Length; i++) {
                m_tappingUnits[i].UpdateUnit(dt);
            }
        }

        public bool Process(ITappingUnit tapUnit)
        {
            // Returning false when play is blocked tells the unit not to react to the tap.
            if (m_puzzleable.CanPlay()) {
                m_sfxManager.PlaySound(m_tapSound);
                return true;
            }
            return false;
        }
    }
}
