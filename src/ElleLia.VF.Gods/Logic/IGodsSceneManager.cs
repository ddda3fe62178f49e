/*
 * Contract for the scene-level favor system: it stores favor points per god, raises an event when
 * they change, and gates each offering type per god through CanPerform and SetAsPerformed.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Helpers;
using ElleLia.VF.Gods.Data;
using ElleLia.VF.Gods.Presentation;

namespace ElleLia.VF.Gods.Logic
{
    public interface IGodsSceneManager : ILogicManager<ISceneContainer>, IInitializeElement, IDisposeElement
    {
        public event Action<GodDefinitionSO> OnChangedFavorPoints;
        public event FloatDelegate OnGetFavorPointsModifier;
        public event FloatDelegate OnGetEffectTimeModifier;

        /// <summary>
        /// Returns points for several gods as one array; the rituals manager sums it to build its
        /// happiness modifier.
        /// </summary>
        int[] GetFavorsPoints();
        public int GetFavorPoints();
        public int GetFavorPoints(GodDefinitionSO p_godDefinition);
        public float GetFavorPointsModifier();
        public float GetEffectTimeModifier();
        public void AddPoints(GodDefinitionSO p_god, int p_points);
        public bool CanPerform(GodDefinitionSO p_god, SelectedOfferingType p_offeringType);
        public void SetAsPerformed(GodDefinitionSO p_god, SelectedOfferingType p_offeringType);
    }
}
