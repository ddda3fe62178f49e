/*
 * The two offering kinds that CanPerform and SetAsPerformed track per god.
 */
namespace ElleLia.VF.Gods.Presentation
{
    public enum SelectedOfferingType
    {
        Sacrifice,
        Ritual,
    }
}
