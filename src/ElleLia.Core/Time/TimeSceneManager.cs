using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.Core.Time.Logic
{
    /// <summary>Raises the custom tick each time the host's frame steps add up to its interval.</summary>
    public class TimeSceneManager : LogicManager<ISceneContainer>, ITimeSceneManager
    {
        private readonly float _customTickInterval;
        private float _elapsed;

        public TimeSceneManager(ISceneContainer p_container, float p_customTickInterval) : base(p_container)
        {
            _customTickInterval = p_customTickInterval;
        }

        public event Action OnCustomTick;

        /// <summary>The host's frame step.</summary>
        public void Update(float p_deltaTime)
        {
            _elapsed += p_deltaTime;

            while (_elapsed >= _customTickInterval)
            {
                _elapsed -= _customTickInterval;
                OnCustomTick?.Invoke();
            }
        }
    }
}
