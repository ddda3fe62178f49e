/*
 * An availability result that always refuses deconstruction.
 */
namespace ElleLia.VF.Construction.Logic
{
    public class UnavailableDeconstruction : IDeconstructAvailabilityResult
    {
        public bool IsAvailable => false;
    }
}
