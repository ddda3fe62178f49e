/*
 * Drives the altar's panels through clicks and key presses. Entering the altar swaps the HUD for
 * the altar panel and its gods list, and buttons switch between the list and a god's selection.
 * Escape closes everything and gives back movement and the locked cursor, unless a ritual
 * animation is playing.
 */
using System.Linq;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.Gods.Example;
using ElleLia.VF.Gods.Logic;
using ElleLia.VF.Gods.Presentation;
using ElleLia.VF.Movement.Logic;
using ElleLia.VF.UI;
using UnityEngine;
using Xunit;

namespace ElleLia.VF.Gods.Tests
{
    public class AltarPanelTests
    {
        [Fact]
        public void Entering_the_altar_opens_the_gods_list_and_escape_closes_everything()
        {
            AltarGame game = new AltarGame();
            TestScene.BuildAltar(game);
            UiSceneManager ui = game.Get<UiSceneManager>();
            PanelController hud = ui.GetPanel<PanelController>("HUD"), panel = ui.GetPanel<PanelController>("Altar_Panel");
            PanelController list = ui.GetPanel<PanelController>("Gods_List (SubPanel)"), selection = ui.GetPanel<PanelController>("Selection (SubPanel)");
            MovementPlayerManager movement = game.GetPlayer<MovementPlayerManager>();

            Assert.True(game.Look("Altar") && game.Interact());
            Assert.True(!hud.IsActive && movement.IsFrozen && Cursor.visible && Cursor.lockState == CursorLockMode.None);
            Assert.True(panel.IsActive && list.IsActive && !selection.IsActive);
            AltarGodListElementRef[] gods = game.Canvas.GetComponentsInChildren<AltarGodListElementRef>();
            Assert.Equal(new[] { "Solar", "Ceres" }, gods.Select(p_god => p_god.Text.text));
            Assert.Equal(new[] { game.Assets.Sun.Icon, game.Assets.Harvest.Icon }, gods.Select(p_god => p_god.Image.sprite));
            // The fill matches favor over the 100 points at which favor is clamped: Sun's 10 gives
            // 0.1, and Harvest's 0 gives 0.
            Assert.Equal(new[] { 0.1f, 0f }, gods.Select(p_god => p_god.PointsFill.fillAmount));

            // Clicking a god in the list swaps the list for that god's selection subpanel, and
            // ChangeGodButton swaps back.
            Assert.True(game.Click("Ceres"));
            Assert.True(selection.IsActive && !list.IsActive);
            Assert.True(game.FindUi("Gift of wine").Any() && !game.FindUi("Gift of grain").Any());
            Assert.True(game.Click("ChangeGodButton"));
            Assert.True(list.IsActive && !selection.IsActive);
            Assert.True(game.Click("Warriors_Btn"));
            Assert.False(list.IsActive);

            Assert.True(game.PressKey("Escape"));
            Assert.True(!panel.IsActive && !list.IsActive && !selection.IsActive && hud.IsActive);
            Assert.True(!movement.IsFrozen && !Cursor.visible && Cursor.lockState == CursorLockMode.Locked);
        }

        [Fact]
        public void Escape_is_refused_while_a_ritual_animation_plays()
        {
            AltarGame game = new AltarGame();
            // OpenGod leaves the altar panel on Solar's selection, so the sacrifice button can be
            // clicked.
            AltarObjectManager altar = TestScene.OpenGod(game, "Solar");
            PanelController panel = game.Get<UiSceneManager>().GetPanel<PanelController>("Altar_Panel");

            Assert.True(game.Click("Sacrifice_Perform_Button"));
            Assert.True(altar.IsPlayingAnimation);
            // Escape's return value is not asserted here, only that nothing closed and the player
            // stays frozen.
            game.PressKey("Escape");
            Assert.True(panel.IsActive && game.GetPlayer<MovementPlayerManager>().IsFrozen);

            // Waiting 3 lets the sacrifice animation end, after which Escape is accepted and
            // movement returns.
            game.Wait(3);
            Assert.True(game.PressKey("Escape"));
            Assert.False(panel.IsActive || game.GetPlayer<MovementPlayerManager>().IsFrozen);
        }
    }
}
