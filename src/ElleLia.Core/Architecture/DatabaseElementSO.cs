/*
 * Base asset for database entries, which are found by their serialized ID; the display name
 * defaults to the asset's name.
 */
using UnityEngine;

namespace ElleLia.Core.Architecture.Data
{
    public abstract class DatabaseElementSO : ScriptableObject
    {
        [SerializeField]
        private UintID _elementID;

        public UintID ElementID => _elementID;

        public virtual string ElementName => name;
    }
}
