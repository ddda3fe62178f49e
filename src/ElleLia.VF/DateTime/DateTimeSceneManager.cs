/*
 * Turns real frame time into whole game minutes, keeps the leftover seconds, and feeds the minutes
 * to the game day in steps of at most 60. After each step it runs, in end order, every timer whose
 * end minute has been reached, and advances the calendar when the day number changes. Only the
 * total minute count is saved.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.DateTime.Data;
using ElleLia.VF.Save.Logic;

namespace ElleLia.VF.DateTime.Logic
{
    /// <summary>The game clock: the host's frame step adds game minutes, runs the timers that end and turns the days.</summary>
    public class DateTimeSceneManager : LogicManager<ISceneContainer>, IDateTimeSceneManager, IInitializeElement, IDisposeElement
    {
        private readonly List<(ulong EndMinute, object Publisher, Action Callback)> _timers = new();
        private readonly SaveContainerElementRef _saveRef;
        private ISaveSceneManager _saveManager;
        private float _seconds;

        public DateTimeSceneManager(ISceneContainer p_container, DateTimeConfigSO p_config, SaveContainerElementRefSO p_saveRef) : base(p_container)
        {
            Config = p_config;
            _saveRef = p_saveRef;
        }

        public GameDay Day { get; } = new GameDay();

        public GameCalendar Calendar { get; } = new GameCalendar();

        public DateTimeConfigSO Config { get; }

        public void InitializeElement()
        {
            _saveManager = Container.GetElement<ISaveSceneManager>(true);
            _saveManager.SubscribeRegister(_saveRef, Save, Load);
        }

        public void DisposeElement()
        {
            _saveManager.UnsubscribeRegister(_saveRef, Save, Load);
        }

        /// <summary>The host's frame step.</summary>
        public void Update(float p_deltaTime)
        {
            _seconds += p_deltaTime;
            // Only whole minutes pass; the remainder carries over. With 1 second per minute and
            // 150.5 s gathered, 150 minutes pass and 0.5 s stay.
            ulong minutes = (ulong)(_seconds / Config.RealSecondsPerGameMinute);
            _seconds -= minutes * Config.RealSecondsPerGameMinute;

            while (minutes > 0)
            {
                // Steps of at most 60 fit the byte that AddMinutes takes. 150 minutes become 60,
                // 60 and 30, and timers and the day change are checked after each step.
                byte step = (byte)Math.Min(minutes, 60UL);
                AddMinutes(step);
                minutes -= step;
            }
        }

        public void CreateTimer(ulong p_endMinute, object p_publisher, Action p_callback)
        {
            _timers.Add((p_endMinute, p_publisher, p_callback));
        }

        public void ClearPublisherTimers(object p_publisher, bool p_invokeCallbacks)
        {
            // Publishers compare by reference, so pass the same instance that was given to
            // CreateTimer.
            List<(ulong EndMinute, object Publisher, Action Callback)> cleared = TakeTimers(p_timer => p_timer.Publisher == p_publisher);

            if (p_invokeCallbacks)
            {
                cleared.ForEach(p_timer => p_timer.Callback());
            }
        }

        private void AddMinutes(byte p_minutes)
        {
            ulong dayBefore = Day.TotalGameMinutes / GameDay.MINUTES_PER_DAY;
            Day.AddMinutes(p_minutes);

            // A timer ends once the total reaches its end minute, so one created for a past minute
            // fires on the next step.
            List<(ulong EndMinute, object Publisher, Action Callback)> ended = TakeTimers(p_timer => p_timer.EndMinute <= Day.TotalGameMinutes);
            ended.Sort((p_first, p_second) => p_first.EndMinute.CompareTo(p_second.EndMinute));
            // Timers are removed before their callbacks run, so a callback can create or clear
            // timers without touching this batch.
            ended.ForEach(p_timer => p_timer.Callback());

            if (Day.TotalGameMinutes / GameDay.MINUTES_PER_DAY != dayBefore)
            {
                Calendar.NextDay();
            }
        }

        private List<(ulong EndMinute, object Publisher, Action Callback)> TakeTimers(Predicate<(ulong EndMinute, object Publisher, Action Callback)> p_match)
        {
            List<(ulong EndMinute, object Publisher, Action Callback)> taken = _timers.FindAll(p_match);
            _timers.RemoveAll(p_match);
            return taken;
        }

        private void Save(ISaveRegisterController p_register)
        {
            p_register.SetValue(0, Day.TotalGameMinutes);
        }

        private void Load(ILoadRegisterController p_register)
        {
            // A missing value reads as 0.
            Day.TotalGameMinutes = p_register.GetValue<ulong>(0);
        }
    }
}
