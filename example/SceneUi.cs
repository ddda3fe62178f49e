/*
 * Builds the scene's canvas in code as GameObjects with RectTransforms and fills each controller's
 * serialized references through Authoring. Build makes three top-level panels, each a PanelView
 * whose scheme asset and UiElements name a root and, for lists, a hidden template object. The
 * altar panel's two sub-panels are built before it so their views can be stored on it. Helpers
 * such as ListElement, ItemOption, PerformButton and Tab build the repeated pieces, and the child
 * names they give are the ones that appear in Program's UI snapshot paths.
 */
using System;
using ElleLia.Core.UI.Data;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.Gods.Presentation;
using ElleLia.VF.Interaction.Presentation;
using ElleLia.VF.UI;
using ElleLia.VF.UI.Presentation;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static ElleLia.VF.Gods.Example.Authoring;

namespace ElleLia.VF.Gods.Example
{
    /// <summary>The scene's canvas: the HUD, the interaction prompt and the altar panel, with the game objects their references name.</summary>
    internal static class SceneUi
    {
        /// <summary>
        /// Returns only the three top-level views; the two sub-panel views are reached through the
        /// altar view's _subPanels.
        /// </summary>
        public static PanelView[] Build(GameObject p_canvas, GameAssets p_assets)
        {
            // Each panel root gets a CanvasGroup because View reads it from the root into the
            // panel's references, and _canvasGroup would be null without it.
            GameObject hud = Node("HUD", p_canvas, typeof(CanvasGroup));
            PanelView hudView = View(hud, Asset<HUDPanelSchemeSO>("HUD_Scheme"));

            GameObject prompt = Node("Interaction_Prompt", p_canvas, typeof(CanvasGroup));
            Child<TextMeshProUGUI>("Object Name", prompt);
            Child<TextMeshProUGUI>("Input Text", prompt);
            Child<TextMeshProUGUI>("Action Text", prompt);
            // The prompt's scheme carries one AltarUiSubcontroller, and its single UiElement
            // covers the prompt root, under which the three texts sit.
            PanelView promptView = View(prompt, Asset<InteractionPanelSchemeSO>("Interaction_Scheme", ("_subcontrollers", new IInteractionSubcontroller[] { new AltarUiSubcontroller() })), Element(prompt));

            GameObject altarPanel = Node("Altar_Panel", p_canvas, typeof(CanvasGroup));
            // Both sub-panels exist before _subPanels is set below, with selection first in that
            // array.
            PanelView selection = BuildSelection(Node("Selection (SubPanel)", altarPanel, typeof(CanvasGroup)), p_assets);
            PanelView godsList = BuildGodsList(Node("Gods_List (SubPanel)", altarPanel, typeof(CanvasGroup)), p_assets);
            PanelView altarView = View(altarPanel, Asset<AltarPanelUiSchemeSO>("Altar_Panel_Scheme", ("_daysLocalizedString", GameAssets.Text("{0}d")), ("_hoursLocalizedString", GameAssets.Text("{0}h"))));
            Set(altarView, ("_subPanels", new[] { selection, godsList }));

            return new[] { hudView, promptView, altarView };
        }

        /// <summary>
        /// The game's list of items to sacrifice, a panel outside this module: a counter for an item, its plus and minus
        /// buttons named after the item and wired to the counter.
        /// </summary>
        public static SacrificeItemListElementRef SacrificeItem(GameObject p_list, string p_name)
        {
            GameObject root = Node(p_name, p_list);
            SacrificeItemListElementRef element = Add<SacrificeItemListElementRef>(root, ("_iconImage", Child<Image>("Icon", root)), ("_nameText", Child<TextMeshProUGUI>("Name", root)),
                ("_plusButton", Child<Button>(p_name + "_Plus", root)), ("_minusButton", Child<Button>(p_name + "_Minus", root)), ("_valueText", Child<TextMeshProUGUI>("Value", root)));
            // The listeners go on the buttons the element exposes, so they are added after Add has
            // stored them; for "Wheat" those buttons are "Wheat_Plus" and "Wheat_Minus".
            element.PlusButton.onClick.AddListener(element.IncreaseCounter);
            element.MinusButton.onClick.AddListener(element.DecreaseCounter);
            return element;
        }

        /// <summary>
        /// The list's only entry is a hidden template whose AltarGodListElementRef points to its
        /// own name text, icon, favor fill and the Button the node was made with.
        /// </summary>
        private static PanelView BuildGodsList(GameObject p_root, GameAssets p_assets)
        {
            GameObject list = Node("Gods", p_root);
            GameObject template = Node("God_Element", list, typeof(Button));
            // Deactivated so the template itself shows neither in the scene nor in Program's UI
            // snapshot.
            template.SetActive(false);
            Add<AltarGodListElementRef>(template, ("_text", Child<TextMeshProUGUI>("Name", template)), ("_image", Child<Image>("Icon", template)),
                ("_pointsFill", Child<Image>("Favor_Fill", template)), ("_button", template.GetComponent<Button>()));

            GameObject warriors = Node("Warriors", p_root);
            Label(Node("Warriors_Btn", warriors, typeof(Button)), "Warriors");

            // Element(list, template) pairs the list root with its template; the other two
            // elements have no template.
            return View(p_root, Asset<AltarGodsListUiSchemeSO>("Gods_List_Scheme", ("_selectButtonSFX", p_assets.SelectSfx)), Element(p_root), Element(list, template), Element(warriors));
        }

        /// <summary>
        /// Builds the selection sub-panel: a header with god info and two lists, tabs, a details
        /// area and an item tooltip, all then tied into a view with six elements.
        /// </summary>
        private static PanelView BuildSelection(GameObject p_root, GameAssets p_assets)
        {
            GameObject header = Node("Header", p_root);
            Label(Node("ChangeGodButton", header, typeof(Button)), "Change god");
            Child<Image>("God Icon", header);
            Child<Image>("God Favor Points Bar", header);
            Child<Image>("Added_Favor_Points", header);
            Child<TextMeshProUGUI>("God_Name", header);
            Child<TextMeshProUGUI>("God_Desc", header);
            Child<TextMeshProUGUI>("Favor_Points", header);

            // Both lists sit under the header inside a group with a CanvasGroup, and each gets a
            // hidden ListElement template.
            GameObject sacrificesList = Node("Sacrifices_List", Node("Sacrifices_Group", header, typeof(CanvasGroup)));
            GameObject sacrificeTemplate = ListElement("Sacrifice_Element", sacrificesList);
            GameObject requirements = Node("Requirements", sacrificeTemplate);
            Child<CanvasGroup>("Points_Frame", requirements);
            Child<TextMeshProUGUI>("Points_Added", requirements);
            // ListElement has already put a RitualsListElementRef on the template, which this
            // controller takes as _listElement, so it must run first; the main element uses
            // Requirements as its root with an item option template.
            Add<SacrificeElementController>(sacrificeTemplate, ("_listElement", sacrificeTemplate.GetComponent<RitualsListElementRef>()),
                ("_mainElement", Element(requirements, ItemOption(requirements))), ("_performButtonController", PerformButton("Sacrifice_Perform_Button", sacrificeTemplate, "Sacrifice")));

            GameObject ritualsList = Node("Rituals_List", Node("Rituals_Group", header, typeof(CanvasGroup)));
            // The ritual template is not kept in a variable; the view below fetches it as the
            // list's first child, which holds because it is the list's only child.
            ListElement("Ritual_Element", ritualsList);

            GameObject tabs = Node("Tabs", p_root);
            Tab("Sacrifices_Button", tabs, "Sacrifices");
            Tab("Rituals_Button", tabs, "Rituals");

            GameObject details = Node("Details", p_root);
            // The details controller sits on Details_Controller, the parent of Group, while its
            // main element's root is Group itself.
            GameObject group = Node("Group", Node("Details_Controller", details), typeof(CanvasGroup));
            Child<TextMeshProUGUI>("Ritual_Name", group);
            Child<TextMeshProUGUI>("Ritual_Desc", group);
            Child<Image>("Ritual_Background", group);
            GameObject durationGroup = Node("Duration_Bar_Group", group, typeof(CanvasGroup));
            Child<Image>("Duration_Fill", durationGroup);
            Child<TextMeshProUGUI>("Duration", durationGroup);
            // This perform button's controller is not stored; the one inside the sacrifice
            // template is kept as _performButtonController.
            PerformButton("Perform_Button_Controller", Node("Perform_Button_Group", group, typeof(CanvasGroup)), "Perform");
            GameObject bonuses = Node("Bonuses", group);
            GameObject bonusTemplate = Node("Bonus", bonuses);
            bonusTemplate.SetActive(false);
            // The bonus template's text is a TextMeshProUGUI on the template itself, not on a
            // child.
            Add<RitualBonusUiController>(bonusTemplate, ("_bonusText", Add<TextMeshProUGUI>(bonusTemplate)));
            Add<RitualDetailsUiController>(group.transform.parent.gameObject, ("_mainElement", Element(group, ItemOption(group))), ("_bonusesElement", Element(bonuses, bonusTemplate)));

            GameObject tooltip = Node("Hovered_Item_Info (Tooltip)", p_root);
            GameObject stats = Node("Stats", tooltip);
            // The tooltip texts go in this order: Name, Value, Amount, Statistics, then Power and
            // Defence, which sit deeper under Stats/Power_Row and Defence_Block/Defence_Row.
            TextMeshProUGUI[] texts =
            {
                Child<TextMeshProUGUI>("Name", tooltip), Child<TextMeshProUGUI>("Value", tooltip), Child<TextMeshProUGUI>("Amount", tooltip),
                Child<TextMeshProUGUI>("Statistics", tooltip), Child<TextMeshProUGUI>("Power", Node("Power_Row", stats)), Child<TextMeshProUGUI>("Defence", Node("Defence_Row", Node("Defence_Block", tooltip)))
            };
            Tooltip itemTooltip = Add<Tooltip>(tooltip, ("_tooltipReferences", Set(new TooltipReferences(), ("_texts", texts))));

            // The scheme carries the select and perform sounds that Program reports, and the six
            // elements keep the order root, header, sacrifices list, rituals list, tabs, details.
            PanelView view = View(p_root, Asset<AltarRitualUiSchemeSO>("Ritual_Scheme", ("_selectButtonSFX", p_assets.SelectSfx), ("_performButtonSfx", p_assets.PerformSfx)),
                Element(p_root), Element(header), Element(sacrificesList, sacrificeTemplate), Element(ritualsList, ritualsList.transform.GetChild(0).gameObject), Element(tabs), Element(details));
            return Set(view, ("_tooltips", new[] { itemTooltip }));
        }

        /// <summary>
        /// Makes a hidden Button template with normal, selected and disabled frames and points
        /// frames, an image, a required-favor text, and a duration text inside a Duration_Group
        /// whose CanvasGroup is referenced too.
        /// </summary>
        private static GameObject ListElement(string p_name, GameObject p_list)
        {
            GameObject element = Node(p_name, p_list, typeof(Button));
            element.SetActive(false);
            GameObject durationGroup = Node("Duration_Group", element, typeof(CanvasGroup));
            Add<RitualsListElementRef>(element, ("_text", Child<TextMeshProUGUI>("Name", element)), ("_button", element.GetComponent<Button>()),
                ("_notSelectedGroup", Child<CanvasGroup>("Frame_Normal", element)), ("_selectedGroup", Child<CanvasGroup>("Frame_Selected", element)),
                ("_disabledGroup", Child<CanvasGroup>("Frame_Disabled", element)), ("_notSelectedPointsFrame", Child<CanvasGroup>("Points_Normal", element)),
                ("_selectedPointsFrame", Child<CanvasGroup>("Points_Selected", element)), ("_disabledPointsFrame", Child<CanvasGroup>("Points_Disabled", element)),
                ("_ritualElementImage", Child<Image>("Image", element)), ("_favorPointsAmount", Child<TextMeshProUGUI>("Favor_Required", element)),
                ("_duration", Child<TextMeshProUGUI>("Duration", durationGroup)), ("_durationCanvasGroup", durationGroup.GetComponent<CanvasGroup>()));
            return element;
        }

        /// <summary>
        /// Makes a hidden item option template with a button, an icon, two frames and an amount
        /// text.
        /// </summary>
        private static GameObject ItemOption(GameObject p_parent)
        {
            GameObject option = Node("Item_Option", p_parent, typeof(Button));
            option.SetActive(false);
            Add<RitualSactificeItemOptionController>(option, ("_button", option.GetComponent<Button>()), ("_icon", Child<Image>("Icon", option)),
                ("_nonSelectedFrame", Child<CanvasGroup>("Frame_Normal", option)), ("_selectedFrame", Child<CanvasGroup>("Frame_Selected", option)),
                ("_amountText", Child<TextMeshProUGUI>("Amount", option)));
            return option;
        }

        /// <summary>
        /// Returns the controller so that a caller can store it.
        /// </summary>
        private static AltarRitualButtonController PerformButton(string p_name, GameObject p_parent, string p_label)
        {
            GameObject button = Node(p_name, p_parent, typeof(Button));
            Label(button, p_label);
            return Add<AltarRitualButtonController>(button, ("_button", button.GetComponent<Button>()),
                ("_nonSelectedFrame", Child<CanvasGroup>("Frame_Normal", button)), ("_selectedFrame", Child<CanvasGroup>("Frame_Selected", button)));
        }

        /// <summary>
        /// Same layout as PerformButton, but with AltarTabButtonController, whose _nonSelectedImage
        /// and _selectedImage hold CanvasGroups.
        /// </summary>
        private static void Tab(string p_name, GameObject p_parent, string p_label)
        {
            GameObject tab = Node(p_name, p_parent, typeof(Button));
            Label(tab, p_label);
            Add<AltarTabButtonController>(tab, ("_button", tab.GetComponent<Button>()),
                ("_nonSelectedImage", Child<CanvasGroup>("Frame_Normal", tab)), ("_selectedImage", Child<CanvasGroup>("Frame_Selected", tab)));
        }

        /// <summary>
        /// When visible, the label shows in snapshots as e.g. "ui Selection
        /// (SubPanel)/Tabs/Rituals_Button/Label" with the value "Rituals" in quotes.
        /// </summary>
        private static void Label(GameObject p_parent, string p_text) => Child<TextMeshProUGUI>("Label", p_parent).text = p_text;

        /// <summary>
        /// The casts hold for nodes made by Node, which start with a RectTransform; a null template
        /// stays null through ?. and the cast.
        /// </summary>
        private static UiElement Element(GameObject p_root, GameObject p_template = null)
        {
            return Set(new UiElement(), ("_transform", (RectTransform)p_root.transform), ("_template", (RectTransform)p_template?.transform));
        }

        /// <summary>
        /// Adds the PanelView on the root and gives it the root's CanvasGroup (null when the root
        /// has none) and the elements in the order passed.
        /// </summary>
        private static PanelView View(GameObject p_root, PanelControllerSchemeSO p_scheme, params UiElement[] p_elements)
        {
            return Add<PanelView>(p_root, ("_scheme", p_scheme),
                ("_references", Set(new PanelReferences(), ("_canvasGroup", p_root.GetComponent<CanvasGroup>()), ("_panelElements", p_elements))));
        }
    }
}
