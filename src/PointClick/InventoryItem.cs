/*
 * Represents one inventory slot that counts as empty when its content sprite is null. SetContent
 * sets the sprite and both ids together. OnSelect toggles the border highlight, turning it on only
 * when the InventoryView accepts the selection and clearing the view's selection when it turns
 * off.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Norvelix.PointClick
{
    public class InventoryItem : MonoBehaviour, IInventoryItem
    {
        public Image m_border;
        public Image m_content;

        public string InventoryId
        {
            get;
            private set;
        }

        public string TextId
        {
            get;
            set;
        }

        private InventoryView m_inventoryView;

        /// <summary>
        /// InventoryBar.Setup calls this once for each slot, which leaves the slot empty,
        /// unhighlighted and with empty ids.
        /// </summary>
        public void SetupInventoryItem(InventoryView iv)
        {
            m_inventoryView = iv;
            m_border.enabled = false;
            InventoryId = string.Empty;
            TextId = string.Empty;
            SetContent(null, new InventoryUnitData(string.Empty));
        }

        public void UpdateInventoryItem(float dt)
        {
        }

        public bool IsAvailable
        {
            get
            {
                return m_content.sprite == null;
            }
        }

        public void ClearSelection()
        {
            m_border.enabled = false;
        }

        public void OnSelect()
        {
            // Empty slots ignore clicks, so nothing without an id can be selected.
            if (IsAvailable)
            {
                return;
            }
            if (m_border.enabled)
            {
                m_border.enabled = false;
                m_inventoryView.ClearSelection();
            }
            else if (m_inventoryView.SetSelectedInventory(InventoryId, TextId))
            {
                m_border.enabled = true;
            }
        }

        public void SetContent(Sprite sprite, InventoryUnitData data, bool isNewEntry = false)
        {
            m_content.sprite = sprite;
            m_content.SetMaxSize(PCConstants.MaxInventorySize);
            // The Image is disabled whenever the sprite is null, so an empty slot draws nothing.
            m_content.enabled = (null==sprite)? false :true;
            SetData(data);
        }

        private void SetData(InventoryUnitData data)
        {
            InventoryId = data.m_inventoryId;
            TextId = data.m_textId;
        }
    }
}
