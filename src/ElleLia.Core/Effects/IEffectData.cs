/*
 * One effect's state: the object it is on, the conditions that end it, and its saving and loading
 * through registers.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Save.Logic;

namespace ElleLia.Core.Effects.Data
{
    public interface IEffectData
    {
        IObjectContainer Container { get; }
        ICondition[] Conditions { get; }

        void Save(ISaveRegisterController p_register, EffectsDatabaseSO p_effectsDatabase);
        void Load(ILoadRegisterController p_register, EffectsDatabaseSO p_effectsDatabase, IProjectContainer p_container);
    }
}
