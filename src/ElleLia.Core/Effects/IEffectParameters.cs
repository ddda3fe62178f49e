/*
 * Effect settings; AddEffect stores a Copy, not the caller's instance.
 */
namespace ElleLia.Core.Effects.Data
{
    public interface IEffectParameters
    {
        IEffectParameters Copy();
    }
}
