/*
 * Lets other code read how many of an item an inventory holds and take items out of it.
 */
using ElleLia.VF.Items.Data;

namespace ElleLia.VF.Items.Inventory.Logic
{
    public interface IInventoryObjectManager
    {
        int GetItemAmount(ItemSchemeSO p_item);
        void Remove(ItemSchemeSO p_item, string p_slotName, int p_amount);
    }
}
