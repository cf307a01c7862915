namespace Norvelix.PointClick
{
    public interface IInventoryItem
    {
        void SetupInventoryItem(InventoryView iv);
        void UpdateInventoryItem(float dt);
    }

    public interface IInventoryListener
    {
        void OnAddInventory(AddInventoryEvent addEvent);
        void OnWrongInventory(string notifId);
    }

    /// <summary>
    /// The notification shown when this item is offered where it is not needed.
    /// </summary>
    [System.Serializable]
    public class ExceptionalNeedInventory
    {
        public string m_inventoryId;
        public string m_incorrectNotifId;
    }
}
