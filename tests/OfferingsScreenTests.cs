/*
 * Drives the altar screen end to end through pointer, click and wait helpers, then checks the
 * results on both the canvas and the logic managers. Each test builds a fresh AltarGame and opens
 * the Solar god through TestScene.OpenGod, so the altar already exists before any screen is
 * touched. Two helpers find a named UI component under a named parent, searching inactive objects
 * too, and read its text with the rich-text tags stripped.
 */
using System.Linq;
using ElleLia.VF.Gods.Example;
using ElleLia.VF.Gods.Logic;
using ElleLia.VF.Items.Inventory.Logic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace ElleLia.VF.Gods.Tests
{
    public class OfferingsScreenTests
    {
        [Fact]
        public void A_sacrifice_and_a_ritual_performed_through_the_screen_take_the_items_and_raise_the_favor()
        {
            AltarGame game = new AltarGame();
            TestScene.OpenGod(game, "Solar");
            InventoryObjectManager inventory = game.GetPlayer<InventoryObjectManager>();
            // Fetched before the sacrifice so its fade can be followed: it drops to alpha 0 with
            // the cursor hidden while the offering plays, and comes back after the wait.
            CanvasGroup panel = game.Canvas.GetComponentsInChildren<CanvasGroup>().First(p_group => p_group.name == "Altar_Panel");

            Assert.True(game.PointAt("Sacrifice_Perform_Button"));
            // A frame is needed after hovering so the header redraws its added-favor preview; the
            // preview of 0.25 matches the bar's fill once the sacrifice lands at 25/100.
            game.Frame();
            Assert.Equal(0.25f, Part<Image>(game, "Header", "Added_Favor_Points").fillAmount, 3);
            Assert.True(game.PointAt("Wheat"));
            Assert.Equal("Wheat", Shown(game, "Hovered_Item_Info (Tooltip)", "Name"));

            Assert.True(game.Click("Sacrifice_Perform_Button"));
            Assert.Equal((5, 1), (inventory.GetItemAmount(game.Assets.Wheat), inventory.GetItemAmount(game.Assets.Honey)));
            Assert.Equal(0f, panel.alpha);
            Assert.False(Cursor.visible);
            game.Wait(3);
            Assert.Equal(1f, panel.alpha);
            Assert.True(Cursor.visible);
            Assert.Equal("25/100", Shown(game, "Header", "Favor_Points"));
            Assert.Equal(0.25f, Part<Image>(game, "Header", "God Favor Points Bar").fillAmount, 3);
            // Rows are matched on their raw text, tags included, so this finds the item row that
            // is now short of what the sacrifice asks and is drawn in red.
            Assert.Contains(game.Canvas.GetComponentsInChildren<TextMeshProUGUI>(), p_text => p_text.text == "<color=red>1/2</color>");

            Assert.True(game.Click("Rituals_Button"));
            Assert.NotEmpty(game.FindUi("Feast of all gods"));
            Assert.Empty(game.FindUi("Call of the rain"));
            Assert.True(game.Click("Blessing of the sun"));
            Assert.Equal("Blessing of the sun", Shown(game, "Details_Controller", "Ritual_Name"));
            Assert.NotEmpty(game.FindUi("Favor +5"));
            Assert.True(game.Click("Perform_Button_Controller"));
            // The ritual's +5 on top of 25 gives 30, and the label rounds the time left up to
            // whole hours, so it still reads 5h after the short wait and only reads 4h once an
            // hour has passed.
            game.Wait(3);
            Assert.Equal("30/100", Shown(game, "Header", "Favor_Points"));
            Assert.Equal("5h", Shown(game, "Details_Controller", "Duration"));
            game.Wait(60);
            Assert.Equal("4h", Shown(game, "Details_Controller", "Duration"));
        }

        [Fact]
        public void Missing_items_or_favor_keep_an_offering_from_being_performed()
        {
            AltarGame game = new AltarGame();
            // Taking two honey before the altar opens leaves the sacrifice short, which the red
            // 1/2 row then shows.
            game.GetPlayer<InventoryObjectManager>().Remove(game.Assets.Honey, "", 2);
            TestScene.OpenGod(game, "Solar");
            IGodsSceneManager gods = game.Get<IGodsSceneManager>();

            Assert.Contains(game.Canvas.GetComponentsInChildren<TextMeshProUGUI>(), p_text => p_text.text == "<color=red>1/2</color>");
            Assert.True(game.Click("Sacrifice_Perform_Button"));
            game.Wait(3);
            Assert.Equal(10, game.GetPlayer<InventoryObjectManager>().GetItemAmount(game.Assets.Wheat));
            Assert.Equal(10, gods.GetFavorPoints(game.Assets.Sun));

            Assert.True(game.Click("Rituals_Button"));
            Assert.True(game.Click("Eclipse rite"));
            Assert.Empty(game.FindUi("Ritual_Name"));
            Assert.True(game.Click("Blessing of the sun"));
            // Lowering the favor after Blessing of the sun is selected turns its perform button
            // off; the click below still lands and returns true, so the empty active-rituals table
            // is what shows nothing ran.
            gods.AddPoints(game.Assets.Sun, -5);
            Assert.False(Part<Button>(game, "Details_Controller", "Perform_Button_Controller").interactable);
            Assert.True(game.Click("Perform_Button_Controller"));
            game.Wait(3);
            Assert.Empty(game.Get<RitualsSceneManager>().ActiveRitualsEffectsWithEndMinute);
        }

        [Fact]
        public void The_time_left_of_a_running_ritual_is_rounded_up_to_whole_hours_and_days()
        {
            AltarGame game = new AltarGame();
            TestScene.OpenGod(game, "Solar");
            game.Get<RitualsSceneManager>().ProcessRitual(game.Assets.Sun, game.Assets.SunBlessing, 25);
            Assert.True(game.Click("Rituals_Button"));
            Assert.True(game.Click("Blessing of the sun"));

            game.Frame();
            // The later 24/25 fill means 1440 of the 1500 minutes are left there, exactly a day,
            // so the label is 1d with no hours; one minute on, 1439 still rounds up to 1d, and 59
            // after that, 1380 shows 23h.
            Assert.Equal("1d 1h", Shown(game, "Details_Controller", "Duration"));
            game.Wait(59);
            Assert.Equal("1d", Shown(game, "Details_Controller", "Duration"));
            Assert.Equal(24f / 25f, Part<Image>(game, "Details_Controller", "Duration_Fill").fillAmount, 3);
            game.Wait(1);
            Assert.Equal("1d", Shown(game, "Details_Controller", "Duration"));
            game.Wait(59);
            Assert.Equal("23h", Shown(game, "Details_Controller", "Duration"));
        }

        /// <summary>
        /// Takes the first node named p_parent anywhere on the canvas, inactive ones included, then
        /// the first T named p_name beneath it; First throws if either is absent, which fails the
        /// test.
        /// </summary>
        private static T Part<T>(AltarGame p_game, string p_parent, string p_name) where T : Component
        {
            return p_game.Canvas.GetComponentsInChildren<Transform>(true).First(p_node => p_node.name == p_parent)
                .GetComponentsInChildren<T>(true).First(p_part => p_part.name == p_name);
        }

        /// <summary>
        /// Tags are stripped, so a favor label such as &lt;color=#FF991F&gt;35&lt;/color&gt;/100
        /// compares as 35/100.
        /// </summary>
        private static string Shown(AltarGame p_game, string p_parent, string p_name) => AltarGame.StripTags(Part<TextMeshProUGUI>(p_game, p_parent, p_name).text);
    }
}
