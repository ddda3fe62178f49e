/*
 * Builds every asset the example's scene reads, in memory, with serialized fields written by
 * reflection through Authoring instead of by the editor. Field initializers make the items, some
 * configs and the save references first. The constructor then builds the gods, the six ritual
 * configs that point to them, the databases that list them, the installers, two quests and two
 * achievements, in that order, because later assets hold references to earlier ones. Program
 * reaches all of this through AltarGame.Assets, and SceneUi takes its select and perform sound
 * events from here.
 */
using System;
using System.Reflection;
using AK.Wwise;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Effects.Data;
using ElleLia.Core.Quests.Logic;
using ElleLia.Core.Save.Data;
using ElleLia.VF.Achievements.Data;
using ElleLia.VF.DateTime.Data;
using ElleLia.VF.Extraction.Data;
using ElleLia.VF.Gods.Data;
using ElleLia.VF.Gods.Logic;
using ElleLia.VF.Gods.Quests.Logic;
using ElleLia.VF.Interaction.Data;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Settlement.Data;
using UnityEngine.Localization;
using UnityEngine.Timeline;
using static ElleLia.VF.Gods.Example.Authoring;

namespace ElleLia.VF.Gods.Example
{
    /// <summary>The assets of the example: two gods, their offerings, items, interactions, configs, quests and achievements.</summary>
    public class GameAssets
    {
        /// <summary>
        /// The ids of the Roots and Altar interaction definitions built in the constructor, kept as
        /// public constants that code outside this class can read.
        /// </summary>
        public const uint ROOTS_INTERACTION_ID = 458757;
        public const uint ALTAR_INTERACTION_ID = 458777;

        /// <summary>
        /// Field initializers run before the constructor body, so these four items already exist
        /// when the constructor's Offering calls put them into sacrifice tables.
        /// </summary>
        public readonly ItemSchemeSO Wheat = Item("Wheat"), Honey = Item("Honey"), Wine = Item("Wine"), Gold = Item("Gold");
        public readonly GodDefinitionSO Sun, Harvest;
        public readonly RituralConfigSO SunSacrifice, HarvestSacrifice, SunBlessing, SunEclipse, HarvestRain, HarvestFeast;
        public readonly GodsDatabaseSO GodsDatabase;
        public readonly RitualsDatabaseSO RitualsDatabase;
        public readonly InteractionsDatabaseSO InteractionsDatabase;
        public readonly EffectsDatabaseSO EffectsDatabase;
        public readonly DateTimeConfigSO DateTimeConfig = Asset<DateTimeConfigSO>("Date_Time_Config");
        public readonly HappinessSceneConfigSO HappinessConfig = Asset<HappinessSceneConfigSO>("Happiness_Config");
        public readonly ExtractionGroupConfigSO RootsConfig = Asset<ExtractionGroupConfigSO>("Altar_Roots_Config");
        public readonly GodsSceneInstallerSO GodsInstaller;
        internal readonly RitualsSceneInstaller RitualsInstaller;
        /// <summary>
        /// Each SaveRef call makes its own SaveContainerElementRefSO; the gods and rituals refs are
        /// made in the constructor instead, directly inside the installers.
        /// </summary>
        public readonly SaveContainerElementRefSO DateTimeSave = SaveRef("date-time"), EffectsSave = SaveRef("effects"),
            QuestsSave = SaveRef("quests"), AchievementsSave = SaveRef("achievements");
        public readonly Event RitualEndSfx = new Event("Ritual_Effect_End"), SelectSfx = new Event("UI_Select"), PerformSfx = new Event("UI_Perform");
        public readonly Quest[] Quests;
        public readonly AchievementSchemeSO DevoutAchievement, BelovedAchievement;

        /// <summary>
        /// Gods come first because the configs store them in _god, and configs come before the
        /// databases, quest and achievement that list them.
        /// </summary>
        public GameAssets()
        {
            Sun = God(1, "Sun_God_SO", "Solar", "The burning eye of the sky.", 10);
            Harvest = God(2, "Harvest_God_SO", "Ceres", "Mother of the fields.", 0);

            SunSacrifice = Offering(11, "Sun_Sacrifice_SO", "Gift of grain", Sun, 0, 0, 15, null, (Wheat, 5), (Honey, 2));
            HarvestSacrifice = Offering(12, "Harvest_Sacrifice_SO", "Gift of wine", Harvest, 0, 0, 10, null, (Wine, 1));
            SunBlessing = Offering(21, "Sun_Blessing_Ritual_SO", "Blessing of the sun", Sun, 10, 6, 5, EffectDefinition(101, "Sun_Blessing_Effect"));
            // Offering's numbers after the god fill _requiredFavorPoints, _baseHoursDuration and
            // the FavorPointsEffect's _additionalPoints, so this config gets 80, 12 and 20, an
            // effect definition with id 102, and one Gold with RequiredAmount 1; the two
            // sacrifices above have 0 hours and no effect definition.
            SunEclipse = Offering(22, "Sun_Eclipse_Ritual_SO", "Eclipse rite", Sun, 80, 12, 20, EffectDefinition(102, "Sun_Eclipse_Effect"), (Gold, 1));
            HarvestRain = Offering(23, "Harvest_Rain_Ritual_SO", "Call of the rain", Harvest, 0, 8, 5, EffectDefinition(103, "Harvest_Rain_Effect"), (Wheat, 1));
            HarvestFeast = Offering(24, "Harvest_Feast_Ritual_SO", "Feast of all gods", null, 0, 4, 5, EffectDefinition(104, "Harvest_Feast_Effect"), (Wheat, 2));

            GodsDatabase = Asset<GodsDatabaseSO>("Gods_Database");
            GodsDatabase.Elements = new[] { Sun, Harvest };
            RitualsDatabase = Asset<RitualsDatabaseSO>("Rituals_Database");
            RitualsDatabase.Elements = new[] { SunSacrifice, HarvestSacrifice, SunBlessing, SunEclipse, HarvestRain, HarvestFeast };
            InteractionsDatabase = Asset<InteractionsDatabaseSO>("Interactions_Database");
            // Both interactions take their ids from the constants above.
            InteractionsDatabase.Elements = new[] { Interaction(ROOTS_INTERACTION_ID, "Roots", "Pull out the roots"), Interaction(ALTAR_INTERACTION_ID, "Altar", "Pray") };

            EffectsDatabase = Asset<EffectsDatabaseSO>("Effects_Database");
            // The effects database's condition registers are filled by writing their private
            // _registers list, which pairs the assembly-qualified name of RitualEffectCondition
            // with a fresh register asset.
            Set(EffectsDatabase.SaveRegisters.ConditionRegisters, ("_registers", new System.Collections.Generic.List<TypeRegisterPair>
            {
                new TypeRegisterPair { TypeName = typeof(RitualEffectCondition).AssemblyQualifiedName, Register = Asset<RegisterDefinitionSO>("Ritual_Effect_Condition_Register") }
            }));

            // FieldInfo.SetValue does not turn a boxed int into a ulong field, so the hour values
            // carry UL suffixes to match; each installer also gets its own save reference, "gods"
            // here and "rituals" below.
            GodsInstaller = Asset<GodsSceneInstallerSO>("Gods_Scene_Installer", ("_percentageReducedPerCycle", 10f), ("_cycleTimeInHours", 24UL), ("_saveRef", SaveRef("gods")));
            RitualsInstaller = Asset<RitualsSceneInstaller>("Rituals_Scene_Installer", ("_endRitualEffectNotification", Text("The blessing of a ritual has faded.")),
                ("_endRitualEffectNotificationSfx", RitualEndSfx), ("_saveRef", SaveRef("rituals")));

            // The second quest lists its nodes in this order: a toggle with _enabled false, a
            // ritual node set to SunBlessing, Sun and amount 1, then a toggle with _enabled true.
            Quests = new[]
            {
                Set(new Quest(), ("_name", "Favor of the gods"), ("_nodes", new object[] { Set(new GodsFavorQuestNode(), ("_objectiveKey", "gods_favor"), ("_requiredFavor", 60)) })),
                Set(new Quest(), ("_name", "The first ritual"), ("_nodes", new object[]
                {
                    Set(new ToggleRitualsHappinessModifierLogicNode(), ("_enabled", false)),
                    Set(new RitualQuestNode(), ("_config", SunBlessing), ("_godDefinition", Sun), ("_amount", 1)),
                    Set(new ToggleRitualsHappinessModifierLogicNode(), ("_enabled", true))
                }))
            };

            // Asset<T> creates the derived scheme type, whose own fields Set then writes, and the
            // result is stored in a field of the base AchievementSchemeSO type.
            DevoutAchievement = Asset<PerformedRitualsAchievementSchemeSO>("Devout_Achievement",
                ("_ritualsToPerformed", new (GodDefinitionSO, RituralConfigSO)[] { (Sun, SunSacrifice), (Sun, SunBlessing) }));
            BelovedAchievement = Asset<GetFavorPointsAchievementsSchemeSO>("Beloved_Achievement", ("_requiredFavorPoints", 30));
        }

        /// <summary>
        /// Each call returns a new container, but always over the same four database assets.
        /// </summary>
        public DatabasesContainer CreateDatabases() => new DatabasesContainer(GodsDatabase, RitualsDatabase, InteractionsDatabase, EffectsDatabase);

        public AltarRitualData AltarRitual(RituralConfigSO p_config)
        {
            // Only non-public constructors are searched, so AltarRitualData is built through its
            // non-public constructor that takes the config. Each call also makes a new timeline
            // asset, e.g. "Sun_Blessing_Ritual_SO_Timeline", with fixedDuration 3.0 given as a
            // double.
            AltarRitualData data = (AltarRitualData)Activator.CreateInstance(typeof(AltarRitualData), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { p_config }, null);
            return Set(data, ("_timelineAsset", Asset<TimelineAsset>(p_config.name + "_Timeline", ("fixedDuration", 3.0))));
        }

        public static LocalizedString Text(string p_text) => new LocalizedString(p_text);

        /// <summary>
        /// SaveRef("quests") yields an asset named "quests_Save_Ref" whose _id is "quests".
        /// </summary>
        private static SaveContainerElementRefSO SaveRef(string p_id) => Asset<SaveContainerElementRefSO>(p_id + "_Save_Ref", ("_id", p_id));

        private static ItemSchemeSO Item(string p_name)
        {
            // Item("Honey") yields "Honey_Item" with an icon sprite and a localized name, both
            // called "Honey".
            return Asset<ItemSchemeSO>(p_name + "_Item", ("_data", Set(new ItemData(), ("_icon", Sprite(p_name)), ("_localizedName", Text(p_name)))));
        }

        private static GodDefinitionSO God(uint p_id, string p_assetName, string p_name, string p_description, int p_startFavorPoints)
        {
            // Both gods share the same cooldowns (24 hours, 12 hours and 120 minutes) and differ
            // in id, texts, starting favor and a sound event named after p_name, e.g.
            // "Solar_Offering".
            return Asset<GodDefinitionSO>(p_assetName, ("_elementID", new UintID(p_id)), ("_icon", Sprite(p_name)), ("_name", Text(p_name)), ("_description", Text(p_description)),
                ("_ritualCooldownInHours", 24UL), ("_sacrificeCooldownInHours", 12UL), ("_outcomeCooldownTimeInMinutes", 120UL),
                ("_startFavorPoints", p_startFavorPoints), ("_ritualOrSacrificeSfx", new Event(p_name + "_Offering")));
        }

        private static RitualEffectDefinitionSO EffectDefinition(uint p_id, string p_name) => Asset<RitualEffectDefinitionSO>(p_name, ("_elementID", new UintID(p_id)));

        /// <summary>
        /// Builds one ritual or sacrifice config with a single FavorPointsEffect. The given items
        /// fill the first row of a 1 by 9 table in order, so more than nine items would throw
        /// IndexOutOfRangeException.
        /// </summary>
        private static RituralConfigSO Offering(uint p_id, string p_assetName, string p_name, GodDefinitionSO p_god, int p_requiredFavor, int p_hours, int p_favorPoints,
            RitualEffectDefinitionSO p_effect, params (ItemSchemeSO Item, int Amount)[] p_items)
        {
            // An offering without items keeps the sacrifice table it was made with, as an asset never edited does.
            RitualItemValuePair[,] items = new RitualItemValuePair[1, 9];
            for (int i = 0; i < p_items.Length; i++)
            {
                items[0, i] = new RitualItemValuePair { Item = p_items[i].Item, RequiredAmount = p_items[i].Amount };
            }

            FavorPointsEffect favorPoints = Set(new FavorPointsEffect(), ("_additionalPoints", p_favorPoints), ("_labelLocalizedText", Text("Favor +{0}")));
            // HarvestFeast has a null god, so its description becomes "Feast of all gods for every
            // god."; a config with a god uses that god's Name instead.
            RituralConfigSO config = Asset<RituralConfigSO>(p_assetName, ("_elementID", new UintID(p_id)), ("_name", Text(p_name)), ("_desc", Text($"{p_name} for {p_god?.Name ?? "every god"}.")),
                ("_god", p_god), ("_requiredFavorPoints", p_requiredFavor), ("_ritualImage", Sprite(p_assetName)), ("_baseHoursDuration", p_hours),
                ("_ritualEffects", new IRitualEffect[] { favorPoints }), ("_effectDefinition", p_effect));
            return p_items.Length == 0 ? config : Set(config, ("_ritualItemData", items));
        }

        private static InteractionDefinitionSO Interaction(uint p_id, string p_name, string p_text)
        {
            // Each interaction gets one text and the input name "Interact", e.g.
            // "Altar_Interaction" with the text "Pray".
            return Asset<InteractionDefinitionSO>(p_name + "_Interaction", ("_elementID", new UintID(p_id)), ("_interactionTexts", new[] { Text(p_text) }), ("_input", "Interact"));
        }
    }
}
