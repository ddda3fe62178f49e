using System;
using ElleLia.VF.DateTime.Data;

namespace ElleLia.VF.DateTime.Logic
{
    public interface IDateTimeSceneManager
    {
        GameDay Day { get; }
        GameCalendar Calendar { get; }
        DateTimeConfigSO Config { get; }

        /// <summary>Calls <paramref name="p_callback"/> once the game time reaches <paramref name="p_endMinute"/>.</summary>
        void CreateTimer(ulong p_endMinute, object p_publisher, Action p_callback);

        /// <summary>Drops the publisher's timers; with <paramref name="p_invokeCallbacks"/> their callbacks run first.</summary>
        void ClearPublisherTimers(object p_publisher, bool p_invokeCallbacks);
    }
}
