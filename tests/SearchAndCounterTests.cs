using ElleLia.VF.Gods.Data;
using ElleLia.VF.Gods.Example;
using ElleLia.VF.Gods.Presentation;
using ElleLia.VF.Items.Data;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static ElleLia.VF.Gods.Example.Authoring;

namespace ElleLia.VF.Gods.Tests
{
    public class SearchAndCounterTests
    {
        [Fact]
        public void A_ritual_config_is_found_by_part_of_its_id_in_decimal_or_hex_or_of_its_names_ignoring_case()
        {
            RituralConfigSO blessing = new GameAssets().SunBlessing;

            Assert.True(blessing.IsMatch("21"));
            Assert.True(blessing.IsMatch("0015"));
            Assert.True(blessing.IsMatch("BLESSING"));
            Assert.True(blessing.IsMatch("ritual_so"));
            Assert.False(blessing.IsMatch("eclipse"));
        }

        [Fact]
        public void The_sacrifice_amount_counter_stays_between_zero_and_its_maximum_and_its_buttons_switch_together()
        {
            GameObject root = Node("Sacrifice_Item", null);
            TextMeshProUGUI name = Child<TextMeshProUGUI>("Name", root), value = Child<TextMeshProUGUI>("Value", root);
            SacrificeItemListElementRef element = Add<SacrificeItemListElementRef>(root, ("_iconImage", Child<Image>("Icon", root)), ("_nameText", name),
                ("_plusButton", Child<Button>("Plus", root)), ("_minusButton", Child<Button>("Minus", root)), ("_valueText", value));

            element.UpdateValues(new Item(new GameAssets().Wheat), 2);
            Assert.Equal("Wheat", name.text);
            element.DecreaseCounter();
            Assert.Equal("0/2", value.text);
            element.IncreaseCounter();
            element.IncreaseCounter();
            element.IncreaseCounter();
            Assert.Equal("2/2", value.text);
            element.DecreaseCounter();
            Assert.Equal(("1/2", 1), (value.text, element.Value));

            element.Disable();
            Assert.False(element.PlusButton.interactable || element.MinusButton.interactable);
            element.Enable();
            Assert.True(element.PlusButton.interactable && element.MinusButton.interactable);
        }
    }
}
