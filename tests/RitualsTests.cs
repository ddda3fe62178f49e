/*
 * Covers the ritual lifecycle in RitualsSceneManager: performing a ritual grants favor, fires
 * events and puts one timed effect on the player, and that effect's condition tracks the ritual's
 * end minute. Tests move game minutes with Wait and read back the active-rituals table, the
 * player's effects, the printed notifications and the end sound. PlayerCondition only succeeds
 * while a single ritual effect with a single RitualEffectCondition sits on the player.
 */
using System.Collections.Generic;
using ElleLia.Core.Effects.Data;
using ElleLia.Core.Effects.Logic;
using ElleLia.VF.Gods.Data;
using ElleLia.VF.Gods.Example;
using ElleLia.VF.Gods.Logic;
using ElleLia.VF.Notification.Logic;
using Xunit;

namespace ElleLia.VF.Gods.Tests
{
    public class RitualsTests
    {
        [Fact]
        public void Performing_a_ritual_applies_its_effects_and_gives_the_player_a_timed_effect()
        {
            AltarGame game = new AltarGame();
            RitualsSceneManager rituals = game.Get<RitualsSceneManager>();
            List<RituralConfigSO> performed = new List<RituralConfigSO>();
            rituals.OnRitualPerformed += (p_god, p_ritual) => performed.Add(p_ritual);

            // Performed at minute 0 for 6 hours, so the end minute is 6 × 60 = 360.
            rituals.ProcessRitual(game.Assets.Sun, game.Assets.SunBlessing, 6);
            game.Wait(60);

            Assert.Equal(5, game.Get<IGodsSceneManager>().GetFavorPoints(game.Assets.Sun));
            Assert.Equal(new[] { game.Assets.SunBlessing }, performed);
            Assert.Equal(360UL, rituals.ActiveRitualsEffectsWithEndMinute[game.Assets.SunBlessing].EndMinute);
            // Progress is the share of time still left: after 60 of 360 minutes, 300 / 360 ≈
            // 0.833.
            Assert.InRange(Assert.IsAssignableFrom<IProgressCondition>(PlayerCondition(game, game.Assets.SunBlessing)).Progress, 0.83f, 0.84f);
        }

        [Fact]
        public void A_ritual_ends_at_its_end_minute()
        {
            AltarGame game = new AltarGame();
            RitualsSceneManager rituals = game.Get<RitualsSceneManager>();
            List<RituralConfigSO> ended = new List<RituralConfigSO>();
            rituals.OnRitualEffectEnded += (p_god, p_ritual) => ended.Add(p_ritual);
            rituals.ProcessRitual(game.Assets.Sun, game.Assets.SunBlessing, 6);
            // Captured before the end so that its IsMet can still be read after the effect is
            // removed.
            ICondition condition = PlayerCondition(game, game.Assets.SunBlessing);

            game.Wait(359);
            Assert.Empty(ended);
            // The end falls exactly on minute 360 and not at 359, and it brings one notification
            // and one sound posted at the player object.
            game.Wait(1);

            Assert.Equal(new[] { game.Assets.SunBlessing }, ended);
            Assert.Empty(rituals.ActiveRitualsEffectsWithEndMinute);
            Assert.Empty(game.Get<EffectsSceneManager>().GetEffects(game.Project.Player));
            Assert.Equal("The blessing of a ritual has faded.", Assert.Single(game.Get<NotificationSceneManager>().Printed).Text);
            Assert.Equal(new[] { game.PlayerObject }, game.Assets.RitualEndSfx.Posts);
            Assert.True(condition.IsMet);
        }

        [Fact]
        public void A_copied_condition_follows_its_ritual_and_one_with_no_ritual_ends_its_effect_at_once()
        {
            AltarGame game = new AltarGame();
            game.Get<RitualsSceneManager>().ProcessRitual(game.Assets.Sun, game.Assets.SunBlessing, 6);
            ICondition copy = ((RitualEffectCondition)PlayerCondition(game, game.Assets.SunBlessing)).Copy();
            // Activated separately, the copy stays unmet until minute 360, so it follows the same
            // ritual as the original.
            copy.Activate(game.Project.Player);
            Assert.False(copy.IsMet);
            game.Wait(360);
            Assert.True(copy.IsMet);

            EffectsSceneManager effects = game.Get<EffectsSceneManager>();
            // A condition created with no ritual ends its effect at once, so the player is left
            // with no effects.
            effects.AddEffect(game.Project.Player, new ICondition[] { new RitualEffectCondition() }, game.Assets.HarvestRain.EffectDefinition, new RitualEffect.Parameters());
            Assert.Empty(effects.GetEffects(game.Project.Player));
        }

        [Fact]
        public void Performing_a_running_ritual_again_replaces_it()
        {
            AltarGame game = new AltarGame();
            RitualsSceneManager rituals = game.Get<RitualsSceneManager>();
            rituals.ProcessRitual(game.Assets.Sun, game.Assets.SunBlessing, 6);
            game.Wait(60);
            // Performing again at minute 60 sets a new end of 60 + 360 = 420; the old end at 360
            // passes with no notification while the effect stays, so the first run was replaced
            // rather than ended.
            rituals.ProcessRitual(game.Assets.Sun, game.Assets.SunBlessing, 6);

            Assert.Equal(420UL, rituals.ActiveRitualsEffectsWithEndMinute[game.Assets.SunBlessing].EndMinute);
            game.Wait(359);
            Assert.Empty(game.Get<NotificationSceneManager>().Printed);
            Assert.NotNull(PlayerCondition(game, game.Assets.SunBlessing));
            game.Wait(1);
            Assert.Single(game.Get<NotificationSceneManager>().Printed);
        }

        [Fact]
        public void A_ritual_of_zero_hours_ends_at_once()
        {
            AltarGame game = new AltarGame();
            RitualsSceneManager rituals = game.Get<RitualsSceneManager>();
            List<RituralConfigSO> ended = new List<RituralConfigSO>();
            rituals.OnRitualEffectEnded += (p_god, p_ritual) => ended.Add(p_ritual);

            // With zero hours the end minute is already reached, so the favor, the ended event and
            // the notification all happen inside this call.
            rituals.ProcessRitual(game.Assets.Harvest, game.Assets.HarvestRain, 0);

            Assert.Equal(5, game.Get<IGodsSceneManager>().GetFavorPoints(game.Assets.Harvest));
            Assert.Equal(new[] { game.Assets.HarvestRain }, ended);
            Assert.Empty(rituals.ActiveRitualsEffectsWithEndMinute);
            Assert.Empty(game.Get<EffectsSceneManager>().GetEffects(game.Project.Player));
            Assert.Single(game.Get<NotificationSceneManager>().Printed);
        }

        [Fact]
        public void Clearing_the_rituals_ends_every_running_one()
        {
            AltarGame game = new AltarGame();
            RitualsSceneManager rituals = game.Get<RitualsSceneManager>();
            rituals.ProcessRitual(game.Assets.Sun, game.Assets.SunBlessing, 6);
            rituals.ProcessRitual(game.Assets.Harvest, game.Assets.HarvestRain, 8);

            rituals.ClearRitualsEffects();
            // Waiting 480 minutes passes both original ends (360 and 480), and a total of two
            // notifications shows the cleared rituals are not ended a second time.
            game.Wait(8 * 60);

            Assert.Empty(rituals.ActiveRitualsEffectsWithEndMinute);
            Assert.Empty(game.Get<EffectsSceneManager>().GetEffects(game.Project.Player));
            Assert.Equal(2, game.Get<NotificationSceneManager>().Printed.Count);
        }

        [Fact]
        public void A_save_loaded_into_a_fresh_scene_gives_back_the_running_rituals_and_the_players_effect()
        {
            AltarGame game = new AltarGame();
            game.Get<RitualsSceneManager>().ProcessRitual(game.Assets.Sun, game.Assets.SunBlessing, 6);
            game.Wait(60);

            // Managers are fetched again after Load because the save goes into a freshly built
            // scene, and the end minute of 360 comes back unchanged.
            game.Load(game.Save());
            RitualsSceneManager rituals = game.Get<RitualsSceneManager>();
            Assert.Equal(360UL, rituals.ActiveRitualsEffectsWithEndMinute[game.Assets.SunBlessing].EndMinute);
            Assert.Equal(5, game.Get<IGodsSceneManager>().GetFavorPoints(game.Assets.Sun));
            ICondition condition = PlayerCondition(game, game.Assets.SunBlessing);
            game.Wait(60);
            // Another 60 minutes makes 120 of the 360 gone, leaving 240 / 360 ≈ 0.667.
            Assert.InRange(((IProgressCondition)condition).Progress, 0.66f, 0.67f);
            game.Wait(239);
            Assert.Empty(game.Get<NotificationSceneManager>().Printed);
            game.Wait(1);

            Assert.True(condition.IsMet);
            Assert.Empty(rituals.ActiveRitualsEffectsWithEndMinute);
            Assert.Empty(game.Get<EffectsSceneManager>().GetEffects(game.Project.Player));
            Assert.Single(game.Get<NotificationSceneManager>().Printed);
        }

        private static ICondition PlayerCondition(AltarGame p_game, RituralConfigSO p_ritual)
        {
            (EffectDefinitionSO definition, IEffectData data) = Assert.Single(p_game.Get<EffectsSceneManager>().GetEffects(p_game.Project.Player));
            Assert.Same(p_ritual.EffectDefinition, definition);
            return Assert.IsType<RitualEffectCondition>(Assert.Single(data.Conditions));
        }
    }
}
