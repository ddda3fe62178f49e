/*
 * Asset listing god definitions; the field attribute makes Unity serialize the backing array of
 * the Elements property.
 */
using ElleLia.Core.Architecture.Data;

using UnityEngine;

namespace ElleLia.VF.Gods.Data
{
    [CreateAssetMenu(fileName = "Gods_Database", menuName = "Databases/Gods Database",
                  order = 0)]
    public sealed class GodsDatabaseSO : DatabaseSO<GodDefinitionSO>
    {
        [field: SerializeField]
        public override GodDefinitionSO[] Elements { get; set; }
    }
}
