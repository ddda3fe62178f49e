/*
 * One effect of a ritual: it is applied and later removed for a chosen god, and has a localized
 * description.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Gods.Data;

namespace ElleLia.VF.Gods.Logic
{
    public interface IRitualEffect
    {
        string GetLocalizedEffectText();
        void Apply(ISceneContainer p_sceneContainer, GodDefinitionSO p_selectedGod);
        void Remove(ISceneContainer p_sceneContainer, GodDefinitionSO p_selectedGod);
    }
}
