/*
 * Defines the serializable entry lists for the diary and for note solutions, and a persister that
 * loads, saves and pages through the diary list. Init must run before any other persister call,
 * because m_data is set only by Init or Reset. Adding an entry changes only memory, and it reaches
 * disk on the next Save. The paging index is not part of the saved data.
 */
using Norvelix.Serialization;
using System.IO;
using UnityEngine;

namespace Norvelix.PointClick {
	[System.Serializable]
	public class DiaryUnitData {
		public DiaryUnitData(string id) {
			m_id = id;
		}

		public string m_id;
	}

	[System.Serializable]
	public class NoteSolutionData {
		public NoteSolutionData() {
			m_units = new System.Collections.Generic.List<DiaryUnitData>();
		}

		public System.Collections.Generic.List<DiaryUnitData> m_units;

		public bool Exists(string diaryId) {
			var ret = m_units.Find(x => x.m_id == diaryId);
			return ret == null ? false : true;
		}
	}

	// contains the diary and notes
	[System.Serializable]
	public class NoteDiaryData {
		public NoteDiaryData() {
			m_units = new System.Collections.Generic.List<DiaryUnitData>();
		}

		public System.Collections.Generic.List<DiaryUnitData> m_units;

		public bool Exists(string diaryId) {
			var ret = m_units.Find(x => x.m_id == diaryId);
			return ret == null ? false : true;
		}
	}

	public class NoteDiaryPersister : MonoBehaviour, IPersister, IPersister<NoteDiaryData>, IDiaryPersister {
		public static string GetPath() {
			return Path.Combine(Application.persistentDataPath, "notediarydata" + PCConstants.SavedFileFormat);
		}

		private NoteDiaryData m_data;
		/// <summary>
		/// Starts at 0, the first entry, and is moved by GetNext, GetPrev and GetLast.
		/// </summary>
		private int m_curShowingIdx;

		public void Save(IDataSerializer serializer) {
			serializer.Save(m_data, GetPath());
		}

		public void Reset(IDataSerializer serializer) {
			m_data = new NoteDiaryData();
			Save(serializer);
		}

		public void Init(IDataSerializer serializer) {
			m_data = serializer.Load<NoteDiaryData>(GetPath());
			if (m_data == null) {
				Debug.Log("note diary data doesnt exist, create new");
				// A missing file therefore results in an empty list that is written out at once.
				Reset(serializer);
			}
		}

		public void StartPersister(GamePersisters persisters) {
		}

		#region IDiaryPersister implementation
		public bool AddDiaryUnit(DiaryUnitData unitData) {
			if (m_data.Exists(unitData.m_id)) {
				return false;
			}

			m_data.m_units.Add(unitData);
			return true;
		}

		public DiaryUnitData GetNext() {
			// With 3 entries and the index at 1, GetNext moves to 2 and returns the third entry;
			// called again, 3 > 3 fails and it returns null without moving.
			if (m_data.m_units.Count > m_curShowingIdx + 1) {
				m_curShowingIdx += 1;
				return m_data.m_units[m_curShowingIdx];
			}
			return null;
		}

		public DiaryUnitData GetPrev() {

			if (m_curShowingIdx > 0) {
				m_curShowingIdx -= 1;
				return m_data.m_units[m_curShowingIdx];
			}

			return null;
		}

		public DiaryUnitData GetLast() {
			if (m_data.m_units.Count == 0) {
				return null;
			}

			if (m_curShowingIdx != m_data.m_units.Count) {
				m_curShowingIdx = m_data.m_units.Count - 1;
				return m_data.m_units[m_curShowingIdx];
			}
			
			return null;
		}
		#endregion
	}
}
