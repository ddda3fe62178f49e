namespace ElleLia.VF.Construction.Logic
{
    /// <summary>Adds an object's own rules to its construction.</summary>
    public interface IConstructionImplementer
    {
        void OnConstructionDeconstruct();
        IDeconstructAvailabilityResult GetDeconstructAvailability();
    }
}
