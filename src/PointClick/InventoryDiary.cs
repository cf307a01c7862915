/*
 * Diary icon in the inventory that plays its "onopen" or "onclose" tween on its own GameObject.
 * SetupInventoryItem must run before UpdateInventoryItem, which advances the chainer each frame.
 */
using Norvelix.Tween;
using UnityEngine;

using UnityEngine.UI;

namespace Norvelix.PointClick
{
    public class InventoryDiary : MonoBehaviour,IInventoryItem
    {
        private CTweenChainer m_tweener;

        private const string OpenDiaryTweenId = "onopen";
        private const string CloseDiaryTweenId = "onclose";

        public void SetupInventoryItem(InventoryView iv)
        {
            m_tweener = new CTweenChainer(TweenerType.Simultaneous);
            m_tweener.AddTween(gameObject);
        }

        public void UpdateInventoryItem(float dt)
        {
            m_tweener.Update(dt);
        }

        public void AnimateInventoryDiary(bool isPlay)
        {
            // Stopping first keeps an open and a close animation from running at once.
            m_tweener.Stop();
            m_tweener.PlayTween((isPlay) ? OpenDiaryTweenId : CloseDiaryTweenId);
        }
    }
}
