/*
 * Checks text lookup of ritual configs and how the sacrifice amount counter on the altar screen is
 * held within its range.
 */
using System.Linq;
using ElleLia.VF.Gods.Data;
using ElleLia.VF.Gods.Example;
using ElleLia.VF.Gods.Presentation;
using ElleLia.VF.Items.Inventory.Logic;
using TMPro;
using Xunit;

namespace ElleLia.VF.Gods.Tests
{
    public class SearchAndCounterTests
    {
        [Fact]
        public void A_ritual_config_is_found_by_part_of_its_id_in_decimal_or_hex_or_of_its_names_ignoring_case()
        {
            RituralConfigSO blessing = new GameAssets().SunBlessing;

            Assert.True(blessing.IsMatch("21"));
            // 21 in hex is 15, so a fragment of the hex id matches just as the decimal 21 does,
            // and ritual_so matches the name regardless of case.
            Assert.True(blessing.IsMatch("0015"));
            Assert.True(blessing.IsMatch("BLESSING"));
            Assert.True(blessing.IsMatch("ritual_so"));
            Assert.False(blessing.IsMatch("eclipse"));
        }

        [Fact]
        public void The_sacrifice_amount_counter_stays_between_zero_and_the_amount_held_and_its_buttons_switch_together()
        {
            AltarGame game = new AltarGame();
            SacrificeItemListElementRef honey = game.Canvas.GetComponentsInChildren<SacrificeItemListElementRef>().Single(p_element => p_element.Item.Scheme == game.Assets.Honey);
            TextMeshProUGUI value = honey.GetComponentsInChildren<TextMeshProUGUI>().Single(p_text => p_text.name == "Value");

            Assert.True(game.Click("Honey_Minus"));
            Assert.Equal("0/3", value.text);
            // Four pluses from 0 stop at the 3 honey held, and a minus at 0 stays at 0.
            for (int i = 0; i < 4; i++)
            {
                game.Click("Honey_Plus");
            }
            Assert.Equal("3/3", value.text);
            game.Click("Honey_Minus");
            Assert.Equal(("2/3", 2), (value.text, honey.Value));

            // With no honey held, both buttons turn off; a frame is needed before they reflect the
            // inventory, and one honey turns both back on.
            game.GetPlayer<InventoryObjectManager>().Remove(game.Assets.Honey, null, 3);
            game.Frame();
            Assert.False(honey.PlusButton.interactable || honey.MinusButton.interactable);
            game.GetPlayer<InventoryObjectManager>().Add(game.Assets.Honey, 1);
            game.Frame();
            Assert.True(honey.PlusButton.interactable && honey.MinusButton.interactable);
        }
    }
}
