/*
 * Happiness starts at the config's base value and is recomputed from game minutes once
 * InitializeElement has subscribed to the day. Modifiers are read only when a recompute runs, so
 * adding or removing one leaves Happiness unchanged until the next recompute. DisposeElement
 * unsubscribes and relies on InitializeElement having run first.
 */
using System.Collections.Generic;
using System.Linq;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Settlement.Data;

namespace ElleLia.VF.Settlement.Logic
{
    /// <summary>
    /// The settlement's happiness: the config's base happiness plus what every global modifier gives, computed once
    /// each game hour, and out of turn when forced.
    /// </summary>
    public class HappinessSceneManager : LogicManager<ISceneContainer>, IHappinessSceneManager, IInitializeElement, IDisposeElement
    {
        private const ulong MINUTES_PER_HOUR = 60;

        private readonly HappinessSceneConfigSO _config;
        private readonly List<IGlobalHappinessModifier> _modifiers = new List<IGlobalHappinessModifier>();
        private IDateTimeSceneManager _dateTimeSceneManager;

        public HappinessSceneManager(ISceneContainer p_container, HappinessSceneConfigSO p_config) : base(p_container)
        {
            _config = p_config;
            Happiness = p_config.BaseHappiness;
        }

        public int Happiness { get; private set; }

        public void InitializeElement()
        {
            _dateTimeSceneManager = Container.GetElement<IDateTimeSceneManager>(true);
            _dateTimeSceneManager.Day.OnMinutesAdded += MinutesAddedHandler;
        }

        public void DisposeElement()
        {
            _dateTimeSceneManager.Day.OnMinutesAdded -= MinutesAddedHandler;
        }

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

        private void MinutesAddedHandler(byte p_minutes)
        {
            // After the add, the minutes past the hour are fewer than the step only if the step
            // reached or passed an hour mark. For example, 58 plus 5 gives 63, and 3 is under 5,
            // so it recomputes; 60 plus 5 gives 65, and 5 is not under 5, so it does not. A
            // zero-minute step never triggers.
            if (_dateTimeSceneManager.Day.TotalGameMinutes % MINUTES_PER_HOUR < p_minutes)
            {
                ForceHappinessCalculation();
            }
        }
    }
}
