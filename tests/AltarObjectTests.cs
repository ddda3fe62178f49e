/*
 * Checks the altar as an AltarGame plays it. Tests build it with TestScene.BuildAltar, look at and
 * interact with scene objects by name, and advance game time with Wait. Asserts read favor, ritual
 * hours, panel texts, the player's hands and the station's director, and each test starts from a
 * fresh AltarGame.
 */
using System.Collections.Generic;
using System.Linq;
using ElleLia.Core.Animator.Logic;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Gods.Example;
using ElleLia.VF.Gods.Logic;
using ElleLia.VF.UI;
using TMPro;
using UnityEngine;
using Xunit;

namespace ElleLia.VF.Gods.Tests
{
    public class AltarObjectTests
    {
        [Fact]
        public void The_built_altar_gives_its_god_his_start_favor_and_fills_the_prompt_when_looked_at()
        {
            AltarGame game = new AltarGame();
            TestScene.BuildAltar(game);

            Assert.Equal(10, game.Get<IGodsSceneManager>().GetFavorPoints(game.Assets.Sun));
            Assert.Equal(0, game.Get<IGodsSceneManager>().GetFavorPoints(game.Assets.Harvest));
            Assert.True(game.Look("Altar"));
            PanelController prompt = game.Get<UiSceneManager>().GetPanel<PanelController>("Interaction_Prompt");
            Assert.True(prompt.IsActive);
            // The first panel element holds all three texts, and the key shows in brackets, the
            // form GetInputBindingString returns.
            Assert.Equal(new[] { "Altar of the Gods", "[E]", "Pray" }, new[] { "Object Name", "Input Text", "Action Text" }
                .Select(p_name => prompt.PanelReferences.PanelElements[0].GetReference<TextMeshProUGUI>(p_name).text));
        }

        [Fact]
        public void Total_hours_scale_months_and_hours_by_the_multiplier_the_favor_and_the_time_modifiers()
        {
            AltarGame game = new AltarGame();
            AltarObjectManager altar = TestScene.BuildAltar(game);
            // Authoring.Set writes a field by name. A one-month base makes the eclipse's total
            // include months as well as hours.
            Authoring.Set(game.Assets.SunEclipse, ("_baseMonthsDuration", 1));

            Assert.Equal(2, altar.GetTotalHours(game.Assets.SunBlessing, game.Assets.Sun));
            Assert.Equal(206, altar.GetTotalHours(game.Assets.SunEclipse, game.Assets.Sun));
            // A 0.5 time modifier raises both totals by about half: 2 hours become 3, and 206
            // become 308.
            game.Get<IGodsSceneManager>().OnGetEffectTimeModifier += () => 0.5f;
            Assert.Equal(3, altar.GetTotalHours(game.Assets.SunBlessing, game.Assets.Sun));
            Assert.Equal(308, altar.GetTotalHours(game.Assets.SunEclipse, game.Assets.Sun));
            // Harvest's favor is 0 after building, and its rain effect gets 0 hours.
            Assert.Equal(0, altar.GetTotalHours(game.Assets.HarvestRain, game.Assets.Harvest));
        }

        [Fact]
        public void The_built_altar_cannot_be_deconstructed()
        {
            AltarGame game = new AltarGame();
            // Both roots must be pulled out before the blueprint can be built.
            Assert.True(game.Look("Roots_1") && game.Interact() && game.Look("Roots_2") && game.Interact());
            ConstructionManager construction = Assert.IsType<ConstructionManager>(game.FindInteractable("Altar_Blueprint"));
            Assert.True(game.Look("Altar_Blueprint") && game.Interact());

            Assert.False(construction.TryDeconstruct());
            Assert.Single(game.Get<RitualsSceneManager>().AltarObjectManagers);
            Assert.True(game.Look("Altar"));
            // Once built, the altar takes the blueprint's place, and the blueprint can no longer
            // be looked at.
            Assert.False(game.Look("Altar_Blueprint"));
        }

        [Fact]
        public void Entering_the_altar_hides_the_hands_until_the_player_exits_it()
        {
            AltarGame game = new AltarGame();
            AltarObjectManager altar = TestScene.BuildAltar(game);
            GameObject hands = game.GetPlayer<IAnimatorObjectManager>().Animator.gameObject;
            List<AltarObjectManager> states = new List<AltarObjectManager>();
            game.Get<RitualsSceneManager>().OnUserChangedState += states.Add;

            Assert.True(game.Look("Altar") && game.Interact());
            Assert.False(hands.activeSelf);
            altar.ExitInteraction();

            Assert.True(hands.activeSelf);
            // The state event fires with the altar on entering and with null on exiting.
            Assert.Equal(new[] { altar, null }, states);
            // InteractionPlayerManager.Interact refuses while an interaction is current, so a new
            // start here shows that exiting ended the last one.
            Assert.True(game.Interact());
        }

        [Fact]
        public void A_ritual_animation_plays_on_the_station_director_and_ends_with_its_timeline()
        {
            AltarGame game = new AltarGame();
            AltarObjectManager altar = TestScene.BuildAltar(game);
            List<string> events = new List<string>();
            altar.OnRitualAnimationStart += () => events.Add("start");
            altar.OnRitualAnimationEnd += () => events.Add("end");

            altar.PlayRitualAnimation(altar.RitualsData[0]);
            Assert.Same(altar.RitualsData[0].TimelineAsset, game.Director.playableAsset);
            game.Wait(2);
            Assert.True(altar.IsPlayingAnimation);
            Assert.Equal(new[] { "start" }, events);
            // The animation still plays after a wait of 2 and ends during the next wait of 1, when
            // the director's time reaches the timeline's duration.
            game.Wait(1);
            Assert.False(altar.IsPlayingAnimation);
            Assert.Equal(new[] { "start", "end" }, events);

            ulong now = game.Get<DateTimeSceneManager>().Day.TotalGameMinutes;
            altar.ApplyRitualEffect(game.Assets.Sun, game.Assets.SunBlessing);
            RitualData ritual = game.Get<RitualsSceneManager>().ActiveRitualsEffectsWithEndMinute[game.Assets.SunBlessing];
            // SunBlessing lasts 2 hours here, so its effect ends 120 minutes after now.
            Assert.Equal((2, now + 120), (ritual.TotalHours, ritual.EndMinute));
        }
    }
}
