/*
 * Manages one row of inventory slots, normally six. A slot is free when its InventoryItem has no
 * sprite. Adding fills the first free slot in list order. Removing empties a slot and moves it to
 * the end of both the list and the sibling order, so filled slots stay packed at the front.
 * Lookups work by id or by list index, and SetShow hides the whole row.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Norvelix.PointClick
{
    public class InventoryBar : MonoBehaviour
    {
        public GameObject m_inventoryItemPrefab;
        public CanvasGroup m_canvasGroup;
        public int Index
        {
            get;
            private set;
        }

        private InventoryView m_inventoryView;
        private List<IInventoryItem> m_inventoryItems;

        private const int MaxInventoryItem = 6;

        public void Setup(InventoryView iv, int idx)
        {
            m_inventoryView = iv;
            Index = idx;
            m_inventoryItems = new List<IInventoryItem>(GetComponentsInChildren<IInventoryItem>(true));
            //get rest item slot
            var restCount = MaxInventoryItem - m_inventoryItems.Count;
            // With 4 existing child slots, restCount is 2 and two prefab slots are added. With 7,
            // restCount is -1 and none are added, so the row keeps all seven.
            for (int i = 0; i < restCount; ++i)//setup rest items
            {
                GameObject instance = Instantiate(m_inventoryItemPrefab) as GameObject;
                instance.transform.SetParent(transform, false);
                var item = instance.GetComponent<InventoryItem>();
                m_inventoryItems.Add(item);
            }
            for (int i = 0; i < m_inventoryItems.Count; ++i)
            {
                m_inventoryItems[i].SetupInventoryItem(m_inventoryView);
            }
        }

        public void UpdateBar(float dt)
        {
            for (int i = 0; i < m_inventoryItems.Count; ++i)
            {
                m_inventoryItems[i].UpdateInventoryItem(dt);
            }
        }

        /// <summary>
        /// Returns true only when no slot is a free InventoryItem. Slots of other IInventoryItem
        /// types never count as free.
        /// </summary>
        public bool IsFull()
        {
            foreach (var item in m_inventoryItems)
            {
                InventoryItem inventoryItem = item as InventoryItem;
                if (null !=inventoryItem && inventoryItem.IsAvailable)
                {
                    return false;
                }
            }
            return true;
        }

        public bool HasAtLeastOneItem()
        {
            foreach (var item in m_inventoryItems)
            {
                InventoryItem inventoryItem = item as InventoryItem;
                if (inventoryItem && !inventoryItem.IsAvailable)
                {
                    return true;
                }
            }
            return false;
        }

        public void AddInventory(Sprite inventorySprite, InventoryUnitData inventoryData, bool isNewEntry = false)
        {
            // When no slot is free this returns null and the item is dropped without notice, so
            // callers can check IsFull first.
            var invItem = GetAvailableInventoryItem();
            if (invItem)
            {
                invItem.SetContent(inventorySprite, inventoryData, isNewEntry);
            }
        }

        public void RemoveInventory(string inventoryId)
        {
            var invItem = GetInventoryItemById(inventoryId);
            if (null != invItem)
            {
                // Moving the emptied slot to the end of both orders keeps them in step. For
                // example, removing B from [A,B,C,free,free,free] gives
                // [A,C,free,free,free,B-emptied], so the next add fills index 2.
                invItem.transform.SetAsLastSibling();
                m_inventoryItems.Remove(invItem);
                invItem.SetContent(null, new InventoryUnitData(string.Empty));
                m_inventoryItems.Add(invItem);
            }
        }

        public void RemoveAllInventory()
        {
            for (int i = 0; i < m_inventoryItems.Count; ++i)
            {
                var invItem = m_inventoryItems[i] as InventoryItem;
                if (null!=invItem)
                {
                    invItem.SetContent(null, new InventoryUnitData(string.Empty));
                }
            }
        }

        public void RemoveFirstIndexInventory()
        {
            // Index 0 is the front of the packed order. Indexing throws if Setup produced no
            // slots.
            var invItem = m_inventoryItems[0] as InventoryItem;
            if (invItem)
            {
                RemoveInventory(invItem.InventoryId);
            }
        }

        /// <summary>
        /// The index is a list position, and RemoveInventory reorders the list, so after a removal
        /// the same index can name a different slot. An out-of-range index throws.
        /// </summary>
        public InventoryItem GetInventoryItemByIndex(int index)
        {
            return m_inventoryItems[index] as InventoryItem;
        }

        public InventoryItem GetInventoryItemById(string inventoryId)
        {
            foreach (var item in m_inventoryItems)
            {
                var invItem = item as InventoryItem;
                if (null != invItem && invItem.InventoryId == inventoryId)
                {
                    return invItem;
                }
            }
            return null;
        }

        public void SetShow(bool flag)
        {
            // Zero alpha with raycasts off hides the row and stops clicks while the object stays
            // active, so its slots keep their contents.
            m_canvasGroup.alpha = flag ? 1.0f : 0.0f;
            m_canvasGroup.blocksRaycasts = flag;
        }

        public void ClearSelection()
        {
            foreach (var item in m_inventoryItems)
            {
                var invItem = item as InventoryItem;
                if (invItem)
                {
                    invItem.ClearSelection();
                }
            }
        }

        public bool IsInventoryItemInBar(string inventoryId)
        {
            foreach (var item in m_inventoryItems)
            {
                var invItem = item as InventoryItem;
                if (null != invItem && invItem.InventoryId == inventoryId)
                {
                    return true;
                }
            }
            return false;
        }

        private InventoryItem GetAvailableInventoryItem()
        {
            for (int i = 0; i < m_inventoryItems.Count; ++i)
            {
                var invItem = m_inventoryItems[i] as InventoryItem;
                if (null != invItem && invItem.IsAvailable)
                {
                    // Resets the content scale to one before the slot is handed out, so a new item
                    // starts at full size whatever scale the slot was left at.
                    invItem.m_content.rectTransform.SetScale(Vector2.one);
                    return invItem;
                }
            }
            return null;
        }
    }
}
