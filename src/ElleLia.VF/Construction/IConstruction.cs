/*
 * Gives access to the construction site that reports built objects.
 */
namespace ElleLia.VF.Construction.Logic
{
    public interface IConstruction
    {
        ConstructionSite Site { get; }
    }
}
