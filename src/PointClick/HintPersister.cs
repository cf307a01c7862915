/*
 * Keeps the list of hint ids still available and saves it to its own file under the persistent
 * data path. Init loads that file, and when nothing loads, Reset fills the list with numbered ids
 * and writes it. CurHintId reports the first remaining id and RemoveHint takes ids out, so hints
 * are served in list order.
 */
using Norvelix.Serialization;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Norvelix.PointClick
{
    [System.Serializable]
    public class HintData
    {
        public string m_hintId;
        public string m_textId;
        public bool m_hasImage;
    }

    public class HintProgressData
    {
        public List<string> m_hintId;

        public HintProgressData()
        {
            m_hintId = new List<string>();
        }

        public HintProgressData(string[] hintIds)
        {
            m_hintId = new List<string>(hintIds);
        }
    }
    public class HintPersister : MonoBehaviour, IPersister,IPersister<HintProgressData>
    {
        public int m_hintCount;
        /// <summary>
        /// Returns an empty string once every hint has been removed.
        /// </summary>
        public string CurHintId { get { if(m_hintData.m_hintId.Count> 0) return m_hintData.m_hintId[0]; return string.Empty; } }

        private HintProgressData m_hintData;

        public static string GetPath()
        {
            return Path.Combine(Application.persistentDataPath, "hintdata" + PCConstants.SavedFileFormat);
        }

        /// <summary>
        /// Removes only the first matching entry, and the change stays in memory until Save is
        /// called.
        /// </summary>
        public bool RemoveHint(string hintId)
        {
            return m_hintData.m_hintId.Remove(hintId);
        }

        public void Save(IDataSerializer serializer)
        {
            serializer.Save(m_hintData, GetPath());
        }

        public void Reset(IDataSerializer serializer)
        {
            var hints = new string[m_hintCount];
            // Ids are numbered from 1, so with m_hintCount 3 the list is HintPrefix+"1",
            // HintPrefix+"2", HintPrefix+"3".
            for (int i = 1; i <= m_hintCount; ++i) {
                hints[i - 1] = PCConstants.HintPrefix + i;
            }
            m_hintData = new HintProgressData(hints);
            serializer.Save(m_hintData, GetPath());
        }

        public void Init(IDataSerializer serializer)
        {
            // load from file.
            m_hintData = serializer.Load<HintProgressData>(GetPath());
            if (m_hintData == null)
            {
                Debug.Log("hint data doesnt exist, create new");
                Reset(serializer);
            }
        }

        public void StartPersister(GamePersisters persisters)
        {
        }
    }
}
