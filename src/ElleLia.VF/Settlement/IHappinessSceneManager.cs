/*
 * Lets modifiers join or leave settlement happiness and ask for an immediate recompute.
 */
namespace ElleLia.VF.Settlement.Logic
{
    public interface IHappinessSceneManager
    {
        void AddHappinessModifier(IGlobalHappinessModifier p_modifier);
        void RemoveHappinessModifier(IGlobalHappinessModifier p_modifier);
        void ForceHappinessCalculation();
    }
}
