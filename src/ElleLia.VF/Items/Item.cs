/*
 * Wraps an item scheme and reads the icon and localized name from the scheme's data on each access
 * instead of copying them.
 */
using UnityEngine;

namespace ElleLia.VF.Items.Data
{
    /// <summary>An item made from its scheme.</summary>
    public class Item
    {
        public Item(ItemSchemeSO p_scheme)
        {
            Scheme = p_scheme;
        }

        public ItemSchemeSO Scheme { get; }

        public Sprite Icon => Scheme.Data.Icon;

        public string Name => Scheme.Data.LocalizedName.GetLocalizedString();
    }
}
