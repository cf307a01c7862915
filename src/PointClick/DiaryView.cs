/*
 * Shows a diary entry as one block of text. ShowDiary asks the DiaryController given in SetupDiary
 * for the text of an id, and the next and previous actions go back to that controller tagged with
 * this view's DiaryType.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Norvelix.PointClick
{
    public class DiaryView : MonoBehaviour, IDiaryView
    {
        public Text m_diaryText;

        private DiaryController m_diaryController;

        #region IDiaryView

        public bool IsDiaryShowing
        {
            get;
            private set;
        }

        public DiaryType DiaryType
        {
            get
            {
                return DiaryType.Diary;
            }
        }

        public void SetupDiary(DiaryController diaryController)
        {
            m_diaryController = diaryController;
        }

        public void ShowDiary(string id)
        {
            // SetupDiary must run first, because until then m_diaryController is null and this
            // line throws.
            m_diaryText.text = m_diaryController.GetLocaleText(id);
            IsDiaryShowing = true;
        }

        public void UpdateDiaryView(float dt)
        { }

        public void SetActive(bool flag)
        {
            gameObject.SetActive(flag);
        }

        public void ShowNext()
        {
            m_diaryController.ShowNext(DiaryType);
        }

        public void ShowPrev()
        {
            m_diaryController.ShowPrev(DiaryType);
        }

        #endregion
    }
}
