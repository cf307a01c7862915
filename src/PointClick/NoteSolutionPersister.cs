/*
 * Stores diary entries, saves them to their own file, and walks them one at a time for display.
 * Init loads the file or writes a new empty one. AddDiaryUnit only appends in memory, so Save must
 * follow for new entries to persist. GetNext, GetPrev and GetLast share m_curShowingIdx, which
 * starts at 0 and is not saved.
 */
using Norvelix.Serialization;
using System.IO;
using UnityEngine;

namespace Norvelix.PointClick
{
    public class NoteSolutionPersister : MonoBehaviour, IPersister, IPersister<NoteSolutionData>, IDiaryPersister
    {
        private NoteSolutionData m_data;
        private int m_curShowingIdx;

        public static string GetPath()
        {
            return Path.Combine(Application.persistentDataPath, "notesolutiondata" + PCConstants.SavedFileFormat);
        }

        /// <summary>
        /// Looks the id up in the loaded data, so Init or Reset must run first.
        /// </summary>
        public bool Exists(string id)
        {
            return m_data.Exists(id);
        }

        public void Save(IDataSerializer serializer)
        {
            serializer.Save(m_data, GetPath());
        }

        public void Reset(IDataSerializer serializer)
        {
            m_data = new NoteSolutionData();
            serializer.Save(m_data, GetPath());
        }

        public void Init(IDataSerializer serializer)
        {
            // load from file.
            m_data = serializer.Load<NoteSolutionData>(GetPath());
            if (m_data == null)
            {
                Debug.Log("note solution data doesnt exist, create new");
                m_data = new NoteSolutionData();
                serializer.Save(m_data, GetPath());
            }
        }

        public void StartPersister(GamePersisters persisters)
        {
        }

        public bool AddDiaryUnit(DiaryUnitData unitData)
        {
            // Matched by id, so an entry already held is refused and false is returned.
            if(m_data.Exists(unitData.m_id))
            {
                return false;
            }
            m_data.m_units.Add(unitData);
            return true;
        }

        /// <summary>
        /// Moves forward one entry: with three entries the index goes from 0 to 1 to 2, and at 2 it
        /// returns null without moving.
        /// </summary>
        public DiaryUnitData GetNext()
        {
            if(m_data.m_units.Count > m_curShowingIdx+1)
            {
                m_curShowingIdx++;
                return m_data.m_units[m_curShowingIdx];
            }
            return null;
        }

        public DiaryUnitData GetPrev()
        {
            // Returns null at the first entry, leaving the index at 0.
            if (m_curShowingIdx > 0)
            {
                m_curShowingIdx--;
                return m_data.m_units[m_curShowingIdx];
            }
            return null;
        }

        /// <summary>
        /// Jumps to the newest entry and returns it; with no entries it returns null and the index
        /// is unchanged.
        /// </summary>
        public DiaryUnitData GetLast()
        {
            if (m_data.m_units.Count == 0)
                return null;
            if (m_curShowingIdx != m_data.m_units.Count)
            {
                m_curShowingIdx = m_data.m_units.Count - 1;
                return m_data.m_units[m_curShowingIdx];
            }
            return null;
        }
    }
}
