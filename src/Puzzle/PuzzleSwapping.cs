/*
 * Runs a swap puzzle in which each tappable child unit gets its own index. Taps arrive at Process:
 * the first tap selects a unit, and the second hands the selected and tapped units to the swapper
 * and plays the swap sound. The units can also be shuffled at start by pairing each one with a
 * random unit through the same swapper.
 */
using Norvelix.Core;
using Norvelix.Generic;
using Norvelix.UI;
using UnityEngine;

namespace Norvelix.Puzzle
{
    /// <summary>
    /// Per-unit state exchanged in a swap: an index plus the position and rotation captured at
    /// setup.
    /// </summary>
    public struct CommonSwapData
    {
        public int m_index;
        public Vector2 m_pos;
        public float m_rotation;

        public CommonSwapData(int index, Vector2 pos, float rot)
        {
            m_index = index;
            m_pos = pos;
            m_rotation = rot;
        }
    }

    [RequireComponent(typeof(Puzzleable))]
    public class PuzzleSwapping : MonoBehaviour, IPuzzleableProcessor<ISwappableUnit<CommonSwapData>>, IPuzzleableVariant
    {
        public bool m_randomizeAtStart = false;

        public SfxData m_swapSound = null;

        private IPuzzleableCore m_puzzleable;

        private ISwappableUnit<CommonSwapData>[] m_units;

        private ISwappableUnit<CommonSwapData> m_cur;

        private CSwapper<CommonSwapData> m_swapper;

        private SfxManager m_sfxManager;

        public void StartVariant(ISceneStarter sceneStarter, IPuzzleableCore puzzleable)
        {
            m_puzzleable = puzzleable;
            m_units = GetComponentsInChildren<ISwappableUnit<CommonSwapData>>(true);
            for (int i = 0; i < m_units.Length; i++) {
                m_units[i].SetupSwapUnit(this, i);
            }

            m_swapper = new CSwapper<CommonSwapData>();
            if (m_randomizeAtStart) {
                for (int i = 0; i < m_units.Length; i++) {
                    // Next's upper bound is exclusive, so the partner can be any unit, including
                    // the unit itself.
                    var rslt = MathExtensions.GetRandom().Next(0, m_units.Length);
                    m_swapper.SetSwap(m_units[i], m_units[rslt]);
                }
            }

            m_sfxManager = sceneStarter.Engine.GetSystem<AudioManager>().Sfx;
        }

        public void UpdateVariant(float dt)
        {
            for (int i = 0; i < m_units.Length; i++) {
                m_units[i].UpdateUnit(dt);
            }
        }

        public bool Process(ISwappableUnit<CommonSwapData> unit)
        {
            if (m_puzzleable.CanPlay()) {
                // Tapping the same unit twice passes it as both halves of the swap.
                if (m_cur == null) {
                    m_cur = unit;
                    m_cur.IsSelected = true;
                }
                else {
                    m_swapper.SetSwap(m_cur, unit);
                    m_cur.IsSelected = false;
                    m_cur = null;
                    m_sfxManager.PlaySound(m_swapSound);
                }
                // Returns true for both selecting and swapping; it returns false only when play is
                // not allowed, and the selection is then left as it was.
                return true;
            }
            return false;
        }
    }
}
