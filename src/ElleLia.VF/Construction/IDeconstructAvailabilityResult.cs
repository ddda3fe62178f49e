/*
 * Reports whether deconstruction may go ahead; IConstructionImplementer returns one.
 */
namespace ElleLia.VF.Construction.Logic
{
    public interface IDeconstructAvailabilityResult
    {
        bool IsAvailable { get; }
    }
}
