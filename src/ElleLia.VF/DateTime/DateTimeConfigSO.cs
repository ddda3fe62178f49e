/*
 * Asset holding the clock's speed and a calendar setting.
 */
using System;
using UnityEngine;

namespace ElleLia.VF.DateTime.Data
{
    [CreateAssetMenu(menuName = "Configs/Date Time Config")]
    public class DateTimeConfigSO : ScriptableObject
    {
        [SerializeField]
        private float _realSecondsPerGameMinute = 1f;

        [SerializeField]
        private CalendarConfig _calendarConfig = new CalendarConfig();

        /// <summary>
        /// Real seconds per game minute. DateTimeSceneManager divides by it, so it must be above
        /// zero.
        /// </summary>
        public float RealSecondsPerGameMinute => _realSecondsPerGameMinute;

        public CalendarConfig CalendarConfig => _calendarConfig;
    }

    [Serializable]
    public class CalendarConfig
    {
        [SerializeField]
        private int _monthWeeks = 4;

        public int MonthWeeks => _monthWeeks;
    }
}
