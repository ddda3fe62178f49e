using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Input.Logic;

namespace ElleLia.VF.Interaction.Logic
{
    public class InteractionSceneManager : LogicManager<ISceneContainer>, IInteractionSceneManager
    {
        public InteractionSceneManager(ISceneContainer p_container) : base(p_container)
        {
        }

        /// <summary>The key bound to the input action, as the prompt shows it.</summary>
        public string GetInputBindingString(string p_input)
        {
            return $"[{Container.GetElement<IInputSceneManager>(true).GetBinding(p_input)}]";
        }
    }
}
