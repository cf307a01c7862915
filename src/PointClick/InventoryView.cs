using Norvelix.Locale;
using UnityEngine;

namespace Norvelix.PointClick
{
    /// <summary>
    /// The item panel: its bars, the trigger that opens it, the diary icon and the item message.
    /// It is also the listener that shows a new item's text and a wrong item's notification.
    /// </summary>
    public class InventoryView : MonoBehaviour, IInventoryListener
    {
        public InventoryBar[] m_bars;
        public InventoryTrigger m_trigger;
        public InventoryDiary m_diary;
        public InventoryLog m_log;

        private InventoryController m_controller;
        private LocalizationManager m_localeManager;
        private bool m_isHudShowing = true;

        public void Init(InventoryController controller, LocalizationManager localeManager)
        {
            m_controller = controller;
            m_localeManager = localeManager;
            m_controller.AddInventoryListener(this);

            for (int i = 0; i < m_bars.Length; i++)
            {
                m_bars[i].Setup(this, i);
            }
            m_trigger.Setup(controller);
            m_log.SetVisible(false);
            SetVisible(false);
        }

        /// <summary>
        /// The item goes into the first bar that is not full.
        /// </summary>
        public void AddInventory(Sprite inventorySprite, InventoryUnitData inventoryData, bool isNew)
        {
            for (int i = 0; i < m_bars.Length; i++)
            {
                if (!m_bars[i].IsFull())
                {
                    m_bars[i].AddInventory(inventorySprite, inventoryData, isNew);
                    return;
                }
            }
        }

        public void UpdateInventoryView(float dt)
        {
            for (int i = 0; i < m_bars.Length; i++)
            {
                m_bars[i].UpdateBar(dt);
            }
            m_log.UpdateInventoryLog(dt);
        }

        /// <summary>
        /// Hiding the HUD hides the trigger and shuts the panel.
        /// </summary>
        public void ShowHud(bool flag)
        {
            m_isHudShowing = flag;
            m_trigger.gameObject.SetActive(flag);
            if (!flag)
            {
                SetVisible(false);
            }
        }

        /// <summary>
        /// While the HUD is hidden, only a forced call shows the panel.
        /// </summary>
        public void SetVisible(bool flag, bool shouldForce = false)
        {
            if (flag && !m_isHudShowing && !shouldForce)
            {
                return;
            }
            m_controller.SetShowing(flag);
            for (int i = 0; i < m_bars.Length; i++)
            {
                m_bars[i].SetShow(flag);
            }
            m_trigger.Toggle(flag);
        }

        public void OnAddNewDiaryEntry()
        {
            m_diary.AnimateInventoryDiary(true);
        }

        public void RemoveAllInventory()
        {
            for (int i = 0; i < m_bars.Length; i++)
            {
                m_bars[i].RemoveAllInventory();
            }
        }

        /// <summary>
        /// Makes the item the selected one and shows its text; false for an empty id.
        /// </summary>
        public bool SetSelectedInventory(string inventoryId, string textId)
        {
            if (string.IsNullOrEmpty(inventoryId))
            {
                return false;
            }
            ClearSelection();
            m_controller.SelectedInventory = inventoryId;
            m_log.ShowLog(m_localeManager.GetLocalizedText(textId));
            return true;
        }

        public void ClearSelection()
        {
            m_controller.SelectedInventory = string.Empty;
            for (int i = 0; i < m_bars.Length; i++)
            {
                m_bars[i].ClearSelection();
            }
            m_log.SetVisible(false);
        }

        public void RemoveCurrentSelectedInventory()
        {
            ClearSelection();
        }

        #region IInventoryListener

        public void OnAddInventory(AddInventoryEvent addEvent)
        {
            if (addEvent.m_isNew)
            {
                m_log.ShowLog(m_localeManager.GetLocalizedText(addEvent.m_textId), true);
            }
        }

        public void OnWrongInventory(string notifId)
        {
            if (!string.IsNullOrEmpty(notifId))
            {
                m_log.ShowLog(m_localeManager.GetLocalizedText(notifId), true);
            }
        }

        #endregion
    }
}
