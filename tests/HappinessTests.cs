/*
 * Checks how rituals drive settlement happiness. A processed ritual turns the favor modifier on
 * once it has run, and happiness then moves from its base by the faith modifier at the next hour.
 * The flag survives a save and load, and with no alive settler the modifier is 0.
 */
using ElleLia.VF.Gods.Example;
using ElleLia.VF.Gods.Logic;
using ElleLia.VF.Settlement.Logic;
using Xunit;

namespace ElleLia.VF.Gods.Tests
{
    public class HappinessTests
    {
        [Fact]
        public void Happiness_follows_the_gods_favor_within_the_hour_once_the_first_ritual_has_turned_the_modifier_on()
        {
            AltarGame game = new AltarGame();
            RitualsSceneManager rituals = game.Get<RitualsSceneManager>();
            rituals.ProcessRitual(game.Assets.Sun, game.Assets.SunBlessing, 6);
            // After 360 minutes the modifier is on, but happiness stays at its base of 50 until
            // the next hourly update.
            game.Wait(360);
            Assert.True(rituals.EnabledHappinessModifier);
            Assert.Equal(50, game.Get<HappinessSceneManager>().Happiness);
            game.Wait(60);
            // 40 is the base of 50 plus -10, which is what GetFaithModifier gives at 0% favor with
            // the config's default values.
            Assert.Equal(40, game.Get<HappinessSceneManager>().Happiness);

            rituals.ProcessRitual(game.Assets.Harvest, game.Assets.HarvestRain, 8);

            // A second ritual updates happiness at once, to 41, without waiting for the hour.
            Assert.Equal(41, game.Get<HappinessSceneManager>().Happiness);
        }

        [Fact]
        public void The_modifier_that_a_completed_quest_turned_on_holds_after_a_load()
        {
            AltarGame game = new AltarGame();
            game.Get<RitualsSceneManager>().ProcessRitual(game.Assets.Sun, game.Assets.SunBlessing, 6);
            game.Wait(360);

            game.Load(game.Save());
            game.Wait(60);

            Assert.True(game.Get<RitualsSceneManager>().EnabledHappinessModifier);
            Assert.Equal(40, game.Get<HappinessSceneManager>().Happiness);
        }

        [Fact]
        public void A_quest_that_turns_the_modifier_off_leaves_happiness_at_its_base()
        {
            AltarGame game = new AltarGame();
            RitualsSceneManager rituals = game.Get<RitualsSceneManager>();

            rituals.ProcessRitual(game.Assets.Sun, game.Assets.SunBlessing, 6);

            // With no time passed after ProcessRitual, the flag is off and GetHappinessModifier
            // gives 0.
            Assert.False(rituals.EnabledHappinessModifier);
            Assert.Equal(0, rituals.GetHappinessModifier(game.Assets.HappinessConfig));
            Assert.Equal(50, game.Get<HappinessSceneManager>().Happiness);
        }

        [Fact]
        public void With_no_alive_settler_the_favor_gives_no_modifier()
        {
            AltarGame game = new AltarGame();
            // Emptying AliveSettlers makes GetFaithModifier return 0, even with the modifier
            // forced on.
            Authoring.Set(game.Get<SettlersSceneManager>(), ("AliveSettlers", new string[0]));
            RitualsSceneManager rituals = game.Get<RitualsSceneManager>();
            rituals.EnabledHappinessModifier = true;

            rituals.ProcessRitual(game.Assets.Sun, game.Assets.SunBlessing, 6);

            Assert.Equal(50, game.Get<HappinessSceneManager>().Happiness);
        }
    }
}
