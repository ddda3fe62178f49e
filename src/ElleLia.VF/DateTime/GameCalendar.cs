/*
 * Raises OnNextDay for its subscribers each time NextDay is called.
 */
using System;

namespace ElleLia.VF.DateTime.Logic
{
    public class GameCalendar
    {
        public event Action OnNextDay;

        internal void NextDay() => OnNextDay?.Invoke();
    }
}
