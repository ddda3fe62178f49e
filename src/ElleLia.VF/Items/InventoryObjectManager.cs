/*
 * Keeps item counts in a dictionary keyed by scheme, and a scheme that was never added reads as
 * zero. Add and Remove both start from GetItemAmount, so they also work for schemes that have no
 * entry yet.
 */
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Items.Data;

namespace ElleLia.VF.Items.Inventory.Logic
{
    /// <summary>The items an object holds, counted by scheme. It has no slots, so any slot name takes from the whole.</summary>
    public class InventoryObjectManager : LogicManager<IObjectContainer>, IInventoryObjectManager
    {
        private readonly Dictionary<ItemSchemeSO, int> _items = new Dictionary<ItemSchemeSO, int>();

        public InventoryObjectManager(IObjectContainer p_container) : base(p_container)
        {
        }

        public IReadOnlyDictionary<ItemSchemeSO, int> Items => _items;

        public void Add(ItemSchemeSO p_item, int p_amount)
        {
            _items[p_item] = GetItemAmount(p_item) + p_amount;
        }

        public int GetItemAmount(ItemSchemeSO p_item)
        {
            return _items.TryGetValue(p_item, out int amount) ? amount : 0;
        }

        public void Remove(ItemSchemeSO p_item, string p_slotName, int p_amount)
        {
            // Clamps at zero: holding 3 and removing 5 leaves 0. The key stays in Items with a
            // zero count, and the slot name is not used.
            _items[p_item] = System.Math.Max(0, GetItemAmount(p_item) - p_amount);
        }
    }
}
