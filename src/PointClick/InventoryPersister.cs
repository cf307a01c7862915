/*
 * Holds the player's item list and saves it to its own file under the persistent data path. Init
 * loads that file, and when nothing loads, Reset writes an empty list, so Inventories is not null
 * after Init. InventoryController edits this list in place, and changes reach disk only when Save
 * is called.
 */
using Norvelix.Serialization;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Norvelix.PointClick
{
    [System.Serializable]
    public class InventoryUnitData
    {
        public string m_inventoryId;
        public string m_spriteName;
        public string m_textId;
        /// <summary>
        /// Number of extra removals the item survives; InventoryController decrements it instead of
        /// removing the item while it is above zero.
        /// </summary>
        public int m_extraLife;

        public InventoryUnitData(string inventoryId)
        {
            m_inventoryId = inventoryId;
            m_spriteName = string.Empty;
            m_textId = string.Empty;
            m_extraLife = 0;
        }
         
        /// <summary>
        /// These constructors leave m_extraLife at 0 unless the four-argument form sets it.
        /// </summary>
        public InventoryUnitData(string spriteName, string inventoryId, string textId)
        {
            m_spriteName = spriteName;
            m_inventoryId = inventoryId;
            m_textId = textId;
            m_extraLife = 0;
        }

        public InventoryUnitData(string spriteName, string inventoryId, string textId, int extralife)
        {
            m_spriteName = spriteName;
            m_inventoryId = inventoryId;
            m_textId = textId;
            m_extraLife = extralife;
        }
    }

    [System.Serializable]
    public class InventoryData
    {
        public List<InventoryUnitData> m_inventories;

        /// <summary>
        /// Starts with an empty list, so a fresh save holds no items.
        /// </summary>
        public InventoryData()
        {
            m_inventories = new List<InventoryUnitData>();
        }
    }

    public class InventoryPersister : MonoBehaviour, IPersister, IPersister<InventoryData>
    {
        public InventoryData Inventories { get; set; }

        public static string GetPath()
        {
            // Each persister uses its own file name with the shared PCConstants extension.
            return Path.Combine(Application.persistentDataPath, "inventorydata" + PCConstants.SavedFileFormat);
        }

        public void Save(IDataSerializer serializer)
        {
            serializer.Save(Inventories, GetPath());
        }

        public void Reset(IDataSerializer serializer)
        {
            Inventories = new InventoryData();
            serializer.Save(Inventories, GetPath());
        }

        public void Init(IDataSerializer serializer)
        {
            // load from file.
            Inventories = serializer.Load<InventoryData>(GetPath());
            if(Inventories == null)
            {
                Debug.Log("inventory data doesnt exist, create new");
                Reset(serializer);
            }
        }

        public void StartPersister(GamePersisters persisters)
        {
        }
    }
}
