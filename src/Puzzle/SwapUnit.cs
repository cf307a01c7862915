/*
 * Tappable swap piece whose swap data holds an index, a home position and a rotation. Taps go to
 * the processor unless a tween is running, and the processor marks the unit selected, which plays
 * a select or unselect tween. A swap assigns new SwapData, which moves the rect to the stored
 * position and, unless rotation is kept, applies the stored rotation. The unit is solved when its
 * current index is one of its accepted indices.
 */
using Norvelix.Core;
using Norvelix.Generic;
using Norvelix.Tween;
using Norvelix.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Norvelix.Puzzle
{
    [RequireComponent(typeof(RectTransform))]
    public class SwapUnit : MonoBehaviour, ISwappableUnit<CommonSwapData>, IPuzzleableSolveCondition
    {
        public int[] m_correctOrders;

        [Tooltip("if it's true, the rotation for this unit remains when swapping out with another unit")]
        public bool m_rotationRemain;

        private RectTransform m_rectTransform;

        private IPuzzleableProcessor<ISwappableUnit<CommonSwapData>> m_processor;

        private CommonSwapData m_swapData;

        private CTweenChainer m_tweener;

        private CTappable m_tapHandler;

        private bool m_isSelected;

        private readonly string SelectedTweenId = "onselect";
        private readonly string UnselectedTweenId = "onunselect";

        public void UpdateUnit(float dt)
        {
            m_tweener.Update(dt);
        }

        public void SetupSwapUnit(IPuzzleableProcessor<ISwappableUnit<CommonSwapData>> processor, int index)
        {
            m_rectTransform = GetComponent<RectTransform>();

            m_processor = processor;
            // The index, position and rotation captured here are the data handed around by swaps.
            m_swapData = new CommonSwapData(index, m_rectTransform.Pos(), m_rectTransform.Rotation());

            m_tweener = new CTweenChainer(TweenerType.Simultaneous).AddTween(gameObject, null, true);

            m_tapHandler = new CTappable(gameObject);
            m_tapHandler.AddTapEvent(OnTap);
        }

        public CommonSwapData SwapData {
            get { return m_swapData; }
            set {
                m_swapData = value;
                m_rectTransform.SetPos(m_swapData.m_pos);
                // With m_rotationRemain set, only the position follows the swap and the rect keeps
                // its own rotation.
                if (!m_rotationRemain) {
                    m_rectTransform.SetRotation(m_swapData.m_rotation);
                }
            }
        }

        public bool IsSelected {
            get { return m_isSelected; }
            set {
                m_isSelected = value;
                if (m_isSelected) {
                    m_tweener.PlayTween(SelectedTweenId);
                }
                else {
                    m_tweener.PlayTween(UnselectedTweenId);
                }
            }
        }

        public void ForceSolve()
        {
            if (m_correctOrders.Length > 0) {
                // Writing the field directly changes only the index, so HasSolved turns true
                // without the unit moving.
                m_swapData.m_index = m_correctOrders[0];
            }
        }
        public bool HasSolved {
            get {
                // Any match counts; an empty list means the unit is never solved.
                for (int i = 0; i < m_correctOrders.Length; i++) {
                    if (m_correctOrders[i] == SwapData.m_index) {
                        return true;
                    }
                }
                return false;
            }
        }

        private void OnTap(BaseEventData data)
        {
            if (m_tweener.IsPlaying) {
                return;
            }
            m_processor.Process(this);
        }
    }
}
