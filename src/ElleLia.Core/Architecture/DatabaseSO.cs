using System;
using UnityEngine;

namespace ElleLia.Core.Architecture.Data
{
    public abstract class DatabaseSO<T> : ScriptableObject where T : DatabaseElementSO
    {
        public abstract T[] Elements { get; set; }

        /// <summary>Returns null when no element has the ID; with <paramref name="p_logMissing"/> the miss is logged.</summary>
        public T GetElementByID(UintID p_id, bool p_logMissing = true)
        {
            T element = Array.Find(Elements, p_element => p_element.ElementID == p_id);

            if (element == null && p_logMissing)
            {
                Debug.LogError($"{name} has no element with ID {p_id.ToHex()}");
            }

            return element;
        }
    }
}
