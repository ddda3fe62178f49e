/*
 * Asset listing ritual configs; the field attribute makes Unity serialize the backing array of
 * Elements.
 */
using UnityEngine;

namespace ElleLia.VF.Gods.Data
{
    [CreateAssetMenu(fileName = "Rituals_Database",
                  menuName = "Databases/Rituals Database", order = 0)]
    public class RitualsDatabaseSO : Core.Architecture.Data.DatabaseSO<RituralConfigSO>
    {
        [field: SerializeField]
        public override RituralConfigSO[] Elements { get; set; }
    }
}
