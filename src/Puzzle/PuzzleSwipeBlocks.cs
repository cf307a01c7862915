/*
 * Runs a block puzzle in which a target rect moves on its own in the positive direction along one
 * axis while the player swipes other blocks out of its way. Each frame the target advances at 400
 * units per second unless its next position would overlap a block. It counts as solved once it has
 * passed m_targetEnd. Process vets swipe moves and rejects any that would overlap another block or
 * the target.
 */
using Norvelix.Core;
using UnityEngine;

namespace Norvelix.Puzzle
{
    public class PuzzleSwipeBlocks : MonoBehaviour, IPuzzleableProcessor<ISwipingUnit>, IPuzzleableSolveCondition, IPuzzleableVariant
    {
        public CSwipingUnit[] m_units;

        public RectTransform m_target;

        public float m_targetEnd;

        public SwipeAxis m_targetAxis;

        public SfxData m_swipeSound = null;
        
        private IPuzzleableCore m_puzzleable;

        private int m_axisTarget;

        /// <summary>
        /// True on frames when the target moved; while it is true, Process refuses every swipe.
        /// </summary>
        private bool m_isTargetLerping;

        private float m_targetSpeed = 400f;

        private SfxManager m_sfxManager;

        public void StartVariant(ISceneStarter sceneStarter, IPuzzleableCore puzzleable)
        {
            m_puzzleable = puzzleable;
            for (int i = 0; i < m_units.Length; i++) {
                m_units[i].Setup(this);
            }
            m_axisTarget = (int)m_targetAxis;

            m_sfxManager = sceneStarter.Engine.GetSystem<AudioManager>().Sfx;
        }

        public void UpdateVariant(float dt)
        {
            if (!HasSolved) {
                bool intersects = false;
                Vector2 nextPos = m_target.Pos();
                // At 60 frames per second the target tries to advance about 6.7 units per frame.
                nextPos[m_axisTarget] += dt * m_targetSpeed;
                for (int i = 0; i < m_units.Length; i++) {
                    if (m_target.Intersects(m_units[i].Target, nextPos)) {
                        intersects = true;
                        m_isTargetLerping = false;
                        break;
                    }
                }

                if (!intersects) {
                    m_isTargetLerping = true;
                    m_target.SetPos(nextPos);
                    // Once solved, the target gets no further updates; ForceSolve sets the flag
                    // without moving the target.
                    if (m_target.Pos()[m_axisTarget] > m_targetEnd) {
                        HasSolved = true;
                    }
                }
            }
        }

        public bool Process(ISwipingUnit unit)
        {
            if (m_puzzleable.CanPlay() && !m_isTargetLerping) {
                for (int i = 0; i < m_units.Length; i++) {
                    var unitSecond = m_units[i];
                    if (unitSecond != unit) {
                        // Each overlap check is given the swiping unit's proposed NextSwipePos
                        // rather than its current position.
                        if (unit.Target.Intersects(unitSecond.Target, unit.NextSwipePos)) {
                            return false;
                        }
                    }
                }

                if (unit.Target.Intersects(m_target, unit.NextSwipePos)) {
                    return false;
                }

                m_sfxManager.PlaySound(m_swipeSound, true);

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
