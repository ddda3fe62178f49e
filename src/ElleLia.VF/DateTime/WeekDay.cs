/*
 * Names the seven week days, with Monday as the first value, zero.
 */
namespace ElleLia.VF.DateTime.Data
{
    public enum WeekDay
    {
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday,
        Sunday
    }
}
