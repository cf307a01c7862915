/*
 * Diary entry component keyed by m_id. Show switches its whole GameObject on or off, and IsPlaying
 * reports false.
 */
using Norvelix.Tween;
using UnityEngine;
using UnityEngine.UI;

namespace Norvelix.PointClick
{
    public class DiaryUnit : MonoBehaviour
    {
        public string m_id;

        public void Setup()
        {
        }

        public void Show(bool flag)
        {
            gameObject.SetActive(flag);
        }

        public bool IsPlaying()
        {
            return false;
        }

        public void UpdateDiaryUnitView(float dt)
        {
        }
    }
}
