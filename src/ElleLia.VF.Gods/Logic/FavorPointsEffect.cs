/*
 * Grants a fixed number of favor points to the chosen god when the ritual effect is applied. It
 * also builds the effect's display text from a localized format string with that number filled in.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Gods.Data;
using ElleLia.VF.Gods.Logic;
using System;
using ElleLia.Core.Quests.Logic;
using ElleLia.VF.Extraction.Logic;
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.Gods.Logic
{
    [Serializable]
    public class FavorPointsEffect : IRitualEffect
    {
        [SerializeField] private int _additionalPoints;

        [SerializeField]
        private LocalizedString _labelLocalizedText;

        private string _groupTitle  => $"Favor Points (+{_additionalPoints})";

        public string GetLocalizedEffectText()
        {
            // With no localized entry set, a dash is shown in place of the formatted text.
            if (_labelLocalizedText.IsEmpty)
            {
                return "-"; 
            }
            
            // The point count is passed as argument {0}, so a pattern "+{0} favor" with 5 points
            // yields "+5 favor".
            return string.Format(_labelLocalizedText.GetLocalizedString(), _additionalPoints); 
        }

        public void Apply(ISceneContainer p_sceneContainer, GodDefinitionSO p_selectedGod)
        {
            IGodsSceneManager godManager  = p_sceneContainer.GetElement<IGodsSceneManager>(true);
            godManager.AddPoints(p_selectedGod, _additionalPoints);
        }

        public void Remove(ISceneContainer p_sceneContainer, GodDefinitionSO p_selectedGod)
        {
        }

        public int GetAdditionalPoints()
            => _additionalPoints;
        
    }
}
