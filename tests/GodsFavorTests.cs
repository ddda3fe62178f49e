/*
 * Checks the scene's god favor through IGodsSceneManager on a fresh AltarGame. It covers adding
 * points with the change event, modifiers and clamping, and the daily fall after each god's
 * outcome cooldown. It also covers separate cooldowns per offering type, and a save loaded into a
 * fresh scene keeping all of these. Time moves in game minutes through Wait.
 */
using System.Collections.Generic;
using ElleLia.VF.Gods.Data;
using ElleLia.VF.Gods.Example;
using ElleLia.VF.Gods.Logic;
using ElleLia.VF.Gods.Presentation;
using Xunit;

namespace ElleLia.VF.Gods.Tests
{
    public class GodsFavorTests
    {
        [Fact]
        public void Points_added_to_both_gods_are_kept_apart_and_summed()
        {
            AltarGame game = new AltarGame();
            IGodsSceneManager gods = game.Get<IGodsSceneManager>();
            List<GodDefinitionSO> changed = new List<GodDefinitionSO>();
            gods.OnChangedFavorPoints += changed.Add;

            gods.AddPoints(game.Assets.Sun, 20);
            gods.AddPoints(game.Assets.Harvest, 5);

            // The change event fires once per AddPoints, in call order.
            Assert.Equal(new[] { game.Assets.Sun, game.Assets.Harvest }, changed);
            // GetFavorsPoints lists Sun before Harvest, and GetFavorPoints with no god sums them.
            Assert.Equal(new[] { 20, 5 }, gods.GetFavorsPoints());
            Assert.Equal(25, gods.GetFavorPoints());
        }

        [Fact]
        public void Points_added_to_a_god_are_multiplied_by_the_modifiers_and_clamped()
        {
            AltarGame game = new AltarGame();
            IGodsSceneManager gods = game.Get<IGodsSceneManager>();
            gods.OnGetFavorPointsModifier += () => 0.5f;
            gods.OnGetFavorPointsModifier += () => 0.5f;

            // Modifiers add to a factor of 1: 1 + 0.5 + 0.5 = 2, so 10 points give 20.
            gods.AddPoints(game.Assets.Sun, 10);
            Assert.Equal(20, gods.GetFavorPoints(game.Assets.Sun));
            gods.AddPoints(game.Assets.Sun, 50);
            // Adding 50 more gives 100 more, and 120 clamps to 100. Adding -300 gives -600, which
            // clamps to 0.
            Assert.Equal(100, gods.GetFavorPoints(game.Assets.Sun));
            gods.AddPoints(game.Assets.Sun, -300);
            Assert.Equal(0, gods.GetFavorPoints(game.Assets.Sun));
        }

        [Fact]
        public void Favor_falls_each_cycle_once_the_outcome_cooldown_is_over()
        {
            GameAssets assets = new GameAssets();
            // Harvest's outcome cooldown is set on the assets before the game is made from them.
            Authoring.Set(assets.Harvest, ("_outcomeCooldownTimeInMinutes", 3000UL));
            AltarGame game = new AltarGame(assets);
            IGodsSceneManager gods = game.Get<IGodsSceneManager>();
            gods.AddPoints(assets.Sun, 50);
            gods.AddPoints(assets.Harvest, 50);

            game.Wait(24 * 60 - 1);
            Assert.Equal(new[] { 50, 50 }, gods.GetFavorsPoints());
            // The first fall comes at minute 1440 (24*60), not a minute before, and takes a tenth:
            // Sun goes from 50 to 45.
            game.Wait(1);
            Assert.Equal(new[] { 45, 50 }, gods.GetFavorsPoints());
            // This brings time to minute 3001. By then Sun has fallen again, from 45 to 41.
            // Harvest, past its 3000-minute cooldown, has fallen once, from 50 to 45.
            game.Wait(3001 - 24 * 60);
            Assert.Equal(new[] { 41, 45 }, gods.GetFavorsPoints());
        }

        [Fact]
        public void Each_offering_type_keeps_its_own_cooldown()
        {
            AltarGame game = new AltarGame();
            IGodsSceneManager gods = game.Get<IGodsSceneManager>();
            GodDefinitionSO sun = game.Assets.Sun;

            gods.SetAsPerformed(sun, SelectedOfferingType.Ritual);
            Assert.False(gods.CanPerform(sun, SelectedOfferingType.Ritual));
            Assert.True(gods.CanPerform(sun, SelectedOfferingType.Sacrifice));
            Assert.True(gods.CanPerform(game.Assets.Harvest, SelectedOfferingType.Ritual));

            // The sacrifice is performed at minute 720, yet both offerings turn free again
            // together at minute 1440.
            game.Wait(12 * 60);
            gods.SetAsPerformed(sun, SelectedOfferingType.Sacrifice);
            game.Wait(12 * 60 - 1);
            Assert.False(gods.CanPerform(sun, SelectedOfferingType.Ritual));
            Assert.False(gods.CanPerform(sun, SelectedOfferingType.Sacrifice));
            game.Wait(1);
            Assert.True(gods.CanPerform(sun, SelectedOfferingType.Ritual));
            Assert.True(gods.CanPerform(sun, SelectedOfferingType.Sacrifice));
        }

        [Fact]
        public void A_save_loaded_into_a_fresh_scene_gives_back_points_times_and_flags()
        {
            AltarGame game = new AltarGame();
            game.Wait(100);
            game.Get<IGodsSceneManager>().AddPoints(game.Assets.Sun, 30);
            game.Get<IGodsSceneManager>().AddPoints(game.Assets.Harvest, 20);
            game.Get<IGodsSceneManager>().SetAsPerformed(game.Assets.Sun, SelectedOfferingType.Ritual);

            // Load swaps in a fresh scene, so the manager is fetched again afterwards.
            game.Load(game.Save());
            IGodsSceneManager gods = game.Get<IGodsSceneManager>();
            Assert.Equal(new[] { 30, 20 }, gods.GetFavorsPoints());
            Assert.True(gods.CanPerform(game.Assets.Sun, SelectedOfferingType.Sacrifice));
            game.Wait(24 * 60 - 1);
            Assert.Equal(new[] { 30, 20 }, gods.GetFavorsPoints());
            Assert.False(gods.CanPerform(game.Assets.Sun, SelectedOfferingType.Ritual));
            game.Wait(1);
            // The fall and the end of the ritual's cooldown both come 1440 minutes after the save.
            // Each god loses a tenth: 30 goes to 27, and 20 goes to 18.
            Assert.Equal(new[] { 27, 18 }, gods.GetFavorsPoints());
            Assert.True(gods.CanPerform(game.Assets.Sun, SelectedOfferingType.Ritual));
        }
    }
}
