/*
 * Immutable record of an active ritual: the game minute it ends, its total length in hours, and
 * the god it was performed for.
 */
using ElleLia.VF.Gods.Data;

namespace ElleLia.VF.Gods.Logic
{
    public class RitualData
    {
        public ulong EndMinute { get; private set; }
        public int TotalHours { get; private set; }
        public GodDefinitionSO God { get; private set; }

        public RitualData(ulong p_endMinute, int p_totalHours, GodDefinitionSO p_god)
        {
            EndMinute = p_endMinute;
            TotalHours = p_totalHours;
            God = p_god;
        }
    }
}
