/*
 * An enum in the effects data namespace with one value, InProgress.
 */
namespace ElleLia.Core.Effects.Data
{
    public enum AffectionType
    {
        InProgress
    }
}
