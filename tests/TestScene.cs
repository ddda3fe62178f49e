using ElleLia.VF.Gods.Example;
using ElleLia.VF.Gods.Logic;
using Xunit;

// The engine stand-ins keep a little global state (the cursor, the running tweens), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElleLia.VF.Gods.Tests
{
    /// <summary>The example's scene, as its host builds it, with the steps the tests share.</summary>
    internal static class TestScene
    {
        /// <summary>Extracts both roots and builds the altar; returns the altar's manager.</summary>
        public static AltarObjectManager BuildAltar(AltarGame p_game)
        {
            // Each step checks both the look and the interaction. A failed step then stops the
            // test here rather than at a later check.
            Assert.True(p_game.Look("Roots_1") && p_game.Interact());
            Assert.True(p_game.Look("Roots_2") && p_game.Interact());
            Assert.True(p_game.Look("Altar_Blueprint") && p_game.Interact());
            // Exactly one altar must be registered once the blueprint is built.
            return Assert.Single(p_game.Get<RitualsSceneManager>().AltarObjectManagers) as AltarObjectManager;
        }

        /// <summary>Builds the altar, steps up to it and chooses a god by its shown name.</summary>
        public static AltarObjectManager OpenGod(AltarGame p_game, string p_godName)
        {
            AltarObjectManager altar = BuildAltar(p_game);
            Assert.True(p_game.Look("Altar") && p_game.Interact());
            // The god is chosen by clicking its shown name.
            Assert.True(p_game.Click(p_godName));
            return altar;
        }
    }
}
