/*
 * Serializable pair of an item scheme and the amount of it a ritual requires.
 */
using System;
using ElleLia.VF.Items.Data;
using Sirenix.OdinInspector;
using UnityEngine;

namespace ElleLia.VF.Gods.Data
{
    [Serializable]
    public class RitualItemValuePair
    {
        public ItemSchemeSO Item;
        public int RequiredAmount;
    }
}
