using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Save.Logic;

namespace ElleLia.Core.Effects.Data
{
    /// <summary>A condition of an effect; the effect ends when one of its conditions is met.</summary>
    public interface ICondition
    {
        bool IsMet { get; }

        event Action OnMet;

        void Activate(IObjectContainer p_container);
        void Deactivate(IObjectContainer p_container);
        void Save(ISaveRegisterController p_register);
        void Load(ILoadRegisterController p_register);
    }
}
