/*
 * A parameterless float delegate; InvokeAllMembers sums every subscriber's result.
 */
namespace ElleLia.Helpers
{
    public delegate float FloatDelegate();
}
