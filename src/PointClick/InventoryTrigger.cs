/*
 * Button that opens and closes the inventory on tap and shows one of two sprites for the state.
 * Setup must be called with the controller before any tap, since it builds the tap handler.
 */
using Norvelix.Tween;
using Norvelix.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

#pragma warning disable 0649

namespace Norvelix.PointClick
{
    public class InventoryTrigger : MonoBehaviour
    {
        public Image m_image;
        public Sprite[] m_sprites;

        private InventoryController m_inventoryController;
        private CTappable m_tapController;

        public void Setup(InventoryController inventCont)
        {
            m_inventoryController = inventCont;
            m_tapController = new CTappable(gameObject);
            m_tapController.AddTapEvent(OnTap);
        }

        public void Toggle(bool flag)
        {
            ChangeSprite((flag)? 1 : 0 );
        }

        private void OnTap(BaseEventData baseEvent)
        {
            ChangeSprite((m_inventoryController.ToggleInventory()) ? 1 : 0);
        }

        /// <summary>
        /// Expects m_sprites to hold at least two entries: index 1 for open, 0 for closed.
        /// </summary>
        private void ChangeSprite(int spriteIdx)
        {
            m_image.sprite = m_sprites[spriteIdx];
            m_image.SetMaxSize(160f);
        }
    }
}
