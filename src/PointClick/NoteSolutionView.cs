/*
 * Shows note solutions as prebuilt DiaryUnit children instead of text. SetupDiary registers each
 * unit under m_unitGroup by its m_id. ShowDiary hides the unit on display and reveals the one
 * registered under the requested id. Next and previous go to the DiaryController with the
 * NoteSolution type.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Norvelix.PointClick
{
    public class NoteSolutionView : MonoBehaviour, IDiaryView
	{
        public GameObject m_unitGroup;

		private DiaryController m_diaryController;
		private Dictionary<string, DiaryUnit> m_units = new Dictionary<string, DiaryUnit>();

		public DiaryUnit CurShowing
		{
			get;
			private set;
		}

		#region IDiaryView

		public DiaryType DiaryType
		{
			get
			{
				return DiaryType.NoteSolution;
			}
		}

        public bool IsDiaryShowing
        {
            get;
            private set;
        }
		
		public void SetupDiary(DiaryController controller)
		{
			m_diaryController = controller;
            DiaryUnit[] units = m_unitGroup.GetComponentsInChildren<DiaryUnit>(true);
            for (int i = 0; i < units.Length; ++i)
            {
                units[i].Setup();
                // Dictionary.Add throws on a duplicate key, so every unit id must be unique and
                // SetupDiary can run only once.
                m_units.Add(units[i].m_id, units[i]);
            }
		}
		
		public void SetActive(bool flag)
		{
			gameObject.SetActive(flag);
		}

        public void ShowDiary(string id)
        {
            if (null != CurShowing)
            {
                CurShowing.Show(false);
            }
            DiaryUnit unit = null;
            // An unknown id still hides the previous unit but leaves CurShowing and IsDiaryShowing
            // unchanged.
            if (m_units.TryGetValue(id, out unit))
            {
                unit.Show(true);
                CurShowing = unit;
                IsDiaryShowing = true;
            }
        }
		
		public void UpdateDiaryView(float dt)
		{ }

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
