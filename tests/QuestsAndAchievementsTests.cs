/*
 * Checks that quests and achievements react to ritual ends and favor changes, including across a
 * save and load. Each test starts a fresh AltarGame, reaches quests and achievements through their
 * managers, and moves game time with Wait so that rituals end. Quests[0] is the gods' favor quest
 * and Quests[1] the ritual quest.
 */
using ElleLia.Core.Quests.Logic;
using ElleLia.VF.Achievements.Logic;
using ElleLia.VF.Gods.Example;
using ElleLia.VF.Gods.Logic;
using Xunit;

namespace ElleLia.VF.Gods.Tests
{
    public class QuestsAndAchievementsTests
    {
        [Fact]
        public void The_ritual_quest_counts_the_ends_of_its_ritual_through_a_save_and_completes_at_its_amount()
        {
            AltarGame game = new AltarGame();
            Quest quest = game.Get<QuestsSceneManager>().Quests[1];
            // Writes the private field to raise the ritual quest's required count from its default
            // of 1 to 2, so a partial count can be carried across the save.
            Authoring.Set(quest.CurrentNode, ("_amount", 2));
            Assert.Equal("Perform the ritual Blessing of the sun (Solar): 0/2", quest.CurrentNode.GetObjectiveText());

            game.Get<RitualsSceneManager>().ProcessRitual(game.Assets.Sun, game.Assets.SunBlessing, 1);
            // A one-hour ritual ends after 60 minutes, and that end is what raises the count to 1.
            game.Wait(60);
            Assert.Equal("Perform the ritual Blessing of the sun (Solar): 1/2", quest.CurrentNode.GetObjectiveText());

            // The quest fetched before the load is still read after it, so the load has to put the
            // count of 1 back into that same object; the second end then reaches 2 and completes
            // it.
            game.Load(game.Save());
            Assert.Equal("Perform the ritual Blessing of the sun (Solar): 1/2", quest.CurrentNode.GetObjectiveText());
            game.Get<RitualsSceneManager>().ProcessRitual(game.Assets.Sun, game.Assets.SunBlessing, 1);
            game.Wait(60);
            Assert.True(quest.IsCompleted);
        }

        [Fact]
        public void The_ritual_quest_ignores_other_rituals_and_the_same_ritual_for_another_god()
        {
            AltarGame game = new AltarGame();
            Quest quest = game.Get<QuestsSceneManager>().Quests[1];
            RitualsSceneManager rituals = game.Get<RitualsSceneManager>();

            rituals.ProcessRitual(game.Assets.Sun, game.Assets.HarvestFeast, 1);
            // Both rituals end at minute 60, yet the count stays 0: one is the wrong ritual for
            // Solar and the other is the right ritual for the wrong god, so the quest matches god
            // and ritual together.
            rituals.ProcessRitual(game.Assets.Harvest, game.Assets.SunBlessing, 1);
            game.Wait(60);
            Assert.Equal("Perform the ritual Blessing of the sun (Solar): 0/1", quest.CurrentNode.GetObjectiveText());

            rituals.ProcessRitual(game.Assets.Sun, game.Assets.SunBlessing, 1);
            game.Wait(60);
            Assert.True(quest.IsCompleted);
        }

        [Fact]
        public void The_gods_favor_quest_follows_the_sum_of_the_gods_points_and_completes_at_its_requirement()
        {
            AltarGame game = new AltarGame();
            Quest quest = game.Get<QuestsSceneManager>().Quests[0];
            IGodsSceneManager gods = game.Get<IGodsSceneManager>();

            gods.AddPoints(game.Assets.Sun, 20);
            gods.AddPoints(game.Assets.Harvest, 30);
            // The objective sums every god's points: 20 + 30 = 50 of 60, and 10 more reaches the
            // requirement.
            Assert.Equal("Gain the gods' favor: 50/60", quest.CurrentNode.GetObjectiveText());

            gods.AddPoints(game.Assets.Harvest, 10);
            Assert.True(quest.IsCompleted);
        }

        [Fact]
        public void Performing_the_listed_rituals_in_one_day_unlocks_the_performed_rituals_achievement()
        {
            AltarGame game = new AltarGame();
            RitualsSceneManager rituals = game.Get<RitualsSceneManager>();

            // A zero-hour ritual ends at once but still counts as performed; the blessing on the
            // same day then completes the list.
            rituals.ProcessRitual(game.Assets.Sun, game.Assets.SunSacrifice, 0);
            Assert.Empty(game.Get<AchievementsSceneManager>().Unlocked);

            rituals.ProcessRitual(game.Assets.Sun, game.Assets.SunBlessing, 5);
            Assert.Equal(game.Assets.DevoutAchievement, Assert.Single(game.Get<AchievementsSceneManager>().Unlocked));
        }

        [Fact]
        public void Rituals_performed_before_midnight_are_forgotten_by_the_performed_rituals_achievement()
        {
            AltarGame game = new AltarGame();
            RitualsSceneManager rituals = game.Get<RitualsSceneManager>();

            // Minute 1439 is the last of the first day, and the one extra minute crosses midnight
            // to 1440, so the first sacrifice is dropped and only a second sacrifice on the new
            // day unlocks the achievement.
            game.Wait(1439);
            rituals.ProcessRitual(game.Assets.Sun, game.Assets.SunSacrifice, 0);
            game.Wait(1);
            rituals.ProcessRitual(game.Assets.Sun, game.Assets.SunBlessing, 5);
            Assert.Empty(game.Get<AchievementsSceneManager>().Unlocked);

            rituals.ProcessRitual(game.Assets.Sun, game.Assets.SunSacrifice, 0);
            Assert.Contains(game.Assets.DevoutAchievement, game.Get<AchievementsSceneManager>().Unlocked);
        }

        [Fact]
        public void The_favor_points_achievement_unlocks_when_every_god_has_reached_the_points_across_a_save()
        {
            AltarGame game = new AltarGame();

            game.Get<IGodsSceneManager>().AddPoints(game.Assets.Sun, 30);
            // The save falls between the two gods reaching 30, so the Sun's reached state has to
            // survive the load.
            game.Load(game.Save());
            Assert.Empty(game.Get<AchievementsSceneManager>().Unlocked);

            game.Get<IGodsSceneManager>().AddPoints(game.Assets.Harvest, 30);
            Assert.Equal(game.Assets.BelovedAchievement, Assert.Single(game.Get<AchievementsSceneManager>().Unlocked));
        }

        [Fact]
        public void The_favor_points_achievement_waits_for_a_god_short_of_the_points_and_keeps_a_god_that_reached_them()
        {
            AltarGame game = new AltarGame();
            IGodsSceneManager gods = game.Get<IGodsSceneManager>();

            gods.AddPoints(game.Assets.Sun, 30);
            gods.AddPoints(game.Assets.Harvest, 29);
            Assert.Empty(game.Get<AchievementsSceneManager>().Unlocked);

            // Dropping the Sun back to 0 does not undo its having reached 30, so Harvest going
            // from 29 to 30 is enough to unlock.
            gods.AddPoints(game.Assets.Sun, -30);
            gods.AddPoints(game.Assets.Harvest, 1);
            Assert.Contains(game.Assets.BelovedAchievement, game.Get<AchievementsSceneManager>().Unlocked);
        }
    }
}
