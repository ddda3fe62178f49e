/*
 * Keeps the running total of game minutes; AddMinutes raises the total first and only then tells
 * subscribers the step, so handlers already read the new total.
 */
using System;

namespace ElleLia.VF.DateTime.Logic
{
    public class GameDay
    {
        public const ulong MINUTES_PER_DAY = 24 * 60;

        public event Action<byte> OnMinutesAdded;

        public ulong TotalGameMinutes { get; internal set; }

        internal void AddMinutes(byte p_minutes)
        {
            TotalGameMinutes += p_minutes;
            OnMinutesAdded?.Invoke(p_minutes);
        }
    }
}
