/*
 * Owns the player's item list, which lives in InventoryPersister's data, and mirrors it into
 * InventoryView. StartSubGameController must run first: it resolves the engine systems and fills
 * the view from saved items. Every add or remove edits the persisted list in place and then
 * rebuilds the whole view. Listeners hear about each added item and about failed matches. Puzzle
 * code calls MatchSelectedInventory with the item ids it accepts, and a successful match consumes
 * the selected item.
 */
using Norvelix.Core;
using Norvelix.Tween;
using System;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 0649

namespace Norvelix.PointClick
{
    /// <summary>
    /// Sent to each listener after an item is added; m_isNew mirrors the isNewInventory flag passed
    /// to AddInventory.
    /// </summary>
    public struct AddInventoryEvent
    {
        public string m_inventoryId;
        public string m_textId;
        public bool m_isNew;

        public AddInventoryEvent(string id, string textId, bool isNew)
        {
            m_inventoryId = id;
            m_textId = textId;
            m_isNew = isNew;
        }
    }

    public class InventoryController : MonoBehaviour, IPCSubGameController 
    {
        /*************************
         * Inventory Build Setup *
         *************************/

        public InventoryView m_inventoryView;
        public SfxData m_showSound;
        public SfxData m_addNoteSound;

        /*********************************
         * Transient Variable at Runtime *
         *********************************/
        private CavEngine m_engine;
        private PCPuzzleController m_puzzleController;
        private SpriteManager m_spriteManager;
        private SfxManager m_sfxManager;
        private InventoryPersister m_inventoryPersister;

        private bool m_isShowing;

        private List<IInventoryListener> m_inventoryListeners = new List<IInventoryListener>();

        public string SelectedInventory { get; set; }

        public void StartSubGameController(ISceneStarter sceneStarter,IPCGameController gameController)
        {
            m_engine = sceneStarter.Engine;
            m_puzzleController = gameController.GetSubController<PCPuzzleController>();
            m_spriteManager = m_engine.GetSystem<SpriteManager>();
            // Inventories is read directly, so InventoryPersister must already have run Init or
            // Reset and hold a non-null list.
            m_inventoryPersister = m_engine.GetSystem<GamePersisters>().GetPersister<InventoryPersister>();

            m_inventoryView.Init(this, m_engine.GetSystem<Locale.LocalizationManager>());

            for (int i = 0; i < m_inventoryPersister.Inventories.m_inventories.Count; ++i)
            {
                var inventorySprite = m_spriteManager.GetSprite(m_inventoryPersister.Inventories.m_inventories[i].m_spriteName);
                m_inventoryView.AddInventory(inventorySprite, m_inventoryPersister.Inventories.m_inventories[i], false);
            }

            // Debug items go through AddInventory, so each one rebuilds the view and notifies any
            // listener already registered, and an instance already in the list is skipped.
            if (PCConstants.IsDebugMode)
            {
                for(int i = 0; i < PCConstants.DebugInventoryData.Length;++i)
                {
                    AddInventory(PCConstants.DebugInventoryData[i]);
                }
            }

            m_sfxManager = m_engine.GetSystem<AudioManager>().Sfx;

        }
        public void UpdateSubGameController(float dt)
        {
            m_inventoryView.UpdateInventoryView(dt);
        }

        public void ShowHud(bool flag)
        {
            m_inventoryView.ShowHud(flag);
        }

        /// <summary>
        /// Refused while the puzzle controller is busy, returning false without touching the view
        /// or playing the sound. Otherwise it flips the showing flag and returns the new state.
        /// </summary>
        public bool ToggleInventory()
        {
            if (m_puzzleController.IsBusy)
            {
                return false;
            }
            m_isShowing = !m_isShowing;
            m_inventoryView.SetVisible(m_isShowing);
            m_sfxManager.PlaySound(m_showSound);
            return m_isShowing;
        }

        /// <summary>
        /// Only records the flag; the view is left as it is.
        /// </summary>
        public void SetShowing(bool isShowing)
        {
            m_isShowing = isShowing;
        }

        public void ShowInventory(bool flag,bool shouldForce=false)
        {
            m_isShowing = flag;
            m_inventoryView.SetVisible(flag, shouldForce);
        }

        public void OnAddNewDiary()
        {
            m_sfxManager.PlaySound(m_addNoteSound);
            ShowInventory(true);
            m_inventoryView.OnAddNewDiaryEntry();
        }

        /// <summary>
        /// RemoveInventory runs first and may keep the item if it still has extra life. The
        /// selection is then cleared before the view drops its selected slot.
        /// </summary>
        public void RemoveSelectedInventory()
        {
            RemoveInventory(SelectedInventory);
            SelectedInventory = string.Empty;
            m_inventoryView.RemoveCurrentSelectedInventory();
        }

        public void RemoveAll()
        {
            m_inventoryPersister.Inventories.m_inventories.Clear();
            RefreshInventories();
        }

        /// <summary>
        /// An item with m_extraLife above zero loses one life instead of leaving, so with
        /// m_extraLife 2 the third removal takes it out of the list. An unknown id changes nothing,
        /// but the view is still rebuilt.
        /// </summary>
        public void RemoveInventory(string inventory)
        {
            var index = m_inventoryPersister.Inventories.m_inventories.FindIndex(l => l.m_inventoryId == inventory);
            if (index != -1)
            {
                var data = m_inventoryPersister.Inventories.m_inventories[index];
                if (data.m_extraLife > 0)
                {
                    data.m_extraLife--;
                }
                else
                {
                    m_inventoryPersister.Inventories.m_inventories.RemoveAt(index);
                }
            }
            RefreshInventories();
        }

        public bool AddInventory(InventoryUnitData inventoryData, bool isNewInventory = false)
        {
            // InventoryUnitData does not override Equals, so Contains compares references, and a
            // different instance with the same id is added again.
            if (m_inventoryPersister.Inventories.m_inventories.Contains(inventoryData))
            {
                return false;
            }

            m_inventoryPersister.Inventories.m_inventories.Add(inventoryData);
            RefreshInventories();
            // A new item opens the view directly; m_isShowing is not updated here.
            if (isNewInventory)
            {
                m_inventoryView.SetVisible(true);
            }

            for (int i = 0; i < m_inventoryListeners.Count; ++i)
            {
                m_inventoryListeners[i].OnAddInventory(new AddInventoryEvent(inventoryData.m_inventoryId, inventoryData.m_textId, isNewInventory));
            }

            return true;
        }

        /// <summary>
        /// Plays the sound only when the item was actually added.
        /// </summary>
        public bool AddNewInventory(InventoryUnitData data, SfxData sound)
        {
            if (AddInventory(data, true))
            {
                m_sfxManager.PlaySound(sound);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clears every slot and re-adds all items in list order, looking up each sprite by name.
        /// </summary>
        void RefreshInventories()
        {
            m_inventoryView.RemoveAllInventory();
            for (int i = 0; i < m_inventoryPersister.Inventories.m_inventories.Count; ++i)
            {
                var inventorySprite = m_spriteManager.GetSprite(m_inventoryPersister.Inventories.m_inventories[i].m_spriteName);
                m_inventoryView.AddInventory(inventorySprite, m_inventoryPersister.Inventories.m_inventories[i], false);
            }
        }

        public List<InventoryUnitData> Inventories
        {
            get { return m_inventoryPersister.Inventories.m_inventories; }
        }

        /// <summary>
        /// The last entry whose id matches the selection wins; with no match the result is empty.
        /// </summary>
        private string GetExceptionalNotifId(ExceptionalNeedInventory[]exceptionalInventories)
        {
            string resultId = string.Empty;
            for (int i = 0; i < exceptionalInventories.Length; ++i)
            {
                if (exceptionalInventories[i].m_inventoryId == SelectedInventory)
                {
                    resultId = exceptionalInventories[i].m_incorrectNotifId;
                }
            }
            return resultId;
        }

        /// <summary>
        /// Returns the matched id, or an empty string when nothing is selected or no candidate
        /// matches. Unless dontRemoveInventory is set, a match removes the selected item and clears
        /// SelectedInventory, so later candidates in the loop no longer match.
        /// </summary>
        public string MatchSelectedInventory(string[] candidateInventories,
            ExceptionalNeedInventory[] exceptionalInventories, bool dontRemoveInventory = false)
        {
            // With nothing selected, listeners are not told about a wrong item.
            if (string.IsNullOrEmpty(SelectedInventory))
            {
                return string.Empty;
            }

            string matchInventory = string.Empty;
            for (int i = 0; i < candidateInventories.Length; ++i)
            {
                if (candidateInventories[i] == SelectedInventory)
                {
                    if (!dontRemoveInventory)
                    {
                        RemoveSelectedInventory();
                        
                    }
                    matchInventory = candidateInventories[i];
                }
            }
            // no match
            if (string.IsNullOrEmpty(matchInventory))
            {
                // Each listener gets the notice id that exceptionalInventories gives for the
                // selected item, or an empty string if it has none.
                for (int i = 0; i < m_inventoryListeners.Count; ++i)
                {
                    m_inventoryListeners[i].OnWrongInventory(GetExceptionalNotifId(exceptionalInventories));
                }
            }
            return matchInventory;
        }

        /// <summary>
        /// Duplicates are not checked, so a listener added twice is called twice.
        /// </summary>
        public void AddInventoryListener(IInventoryListener inventoryListener)
        {
            m_inventoryListeners.Add(inventoryListener);
        }

        public bool RemoveInventoryListener(IInventoryListener inventoryListener)
        {
            return m_inventoryListeners.Remove(inventoryListener);
        }
    }
}
