/*
 * Editor asset for one kind of item; inventories count items under this asset's reference. Its
 * serialized ItemData holds the icon and the localized name.
 */
using System;
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.Items.Data
{
    [CreateAssetMenu(menuName = "Schemes/Items/Item Scheme")]
    public class ItemSchemeSO : ScriptableObject
    {
        [SerializeField]
        private ItemData _data = new ItemData();

        public ItemData Data => _data;
    }

    [Serializable]
    public class ItemData
    {
        [SerializeField]
        private Sprite _icon;

        [SerializeField]
        private LocalizedString _localizedName;

        public Sprite Icon => _icon;

        public LocalizedString LocalizedName => _localizedName;
    }
}
