using System.Collections.Generic;
using System.Linq;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Settlement.Data;

namespace ElleLia.VF.Settlement.Logic
{
    /// <summary>The settlement's happiness: the config's base happiness plus what every global modifier gives.</summary>
    public class HappinessSceneManager : LogicManager<ISceneContainer>, IHappinessSceneManager
    {
        private readonly HappinessSceneConfigSO _config;
        private readonly List<IGlobalHappinessModifier> _modifiers = new List<IGlobalHappinessModifier>();

        public HappinessSceneManager(ISceneContainer p_container, HappinessSceneConfigSO p_config) : base(p_container)
        {
            _config = p_config;
            Happiness = p_config.BaseHappiness;
        }

        public int Happiness { get; private set; }

        public void AddHappinessModifier(IGlobalHappinessModifier p_modifier)
        {
            _modifiers.Add(p_modifier);
        }

        public void RemoveHappinessModifier(IGlobalHappinessModifier p_modifier)
        {
            _modifiers.Remove(p_modifier);
        }

        public void ForceHappinessCalculation()
        {
            Happiness = _config.BaseHappiness + _modifiers.Sum(p_modifier => p_modifier.GetHappinessModifier(_config));
        }
    }
}
