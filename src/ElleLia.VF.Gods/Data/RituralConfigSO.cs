/*
 * Ritual definition asset holding a localized name and description, an owning god, a favor cost,
 * an image, base durations, a multiplier, ritual effects, a two-dimensional grid of required
 * sacrifice items and an effect definition. The effects and the grid use Odin serialization
 * because Unity's own serializer handles neither interface arrays nor multidimensional arrays.
 * Search matches a lowercased query against the element ID, its hex form, the display name and the
 * asset name.
 */
using UnityEngine;
using UnityEngine.Localization;

using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Gods.Logic;
using Sirenix.Serialization;
using ElleLia.VF.Items.Data;
using Sirenix.OdinInspector;

namespace ElleLia.VF.Gods.Data
{
    [CreateAssetMenu(menuName = "Configs/Gods/Rituals/Ritual Config")]
    public class RituralConfigSO : DatabaseElementSO, ISearchFilterable
    {
        [SerializeField] private LocalizedString _name;
        [SerializeField] private LocalizedString _desc;


        [Tooltip("If null, this ritual will be assigned to all gods")]
        [SerializeField] private GodDefinitionSO _god;

        [SerializeField] private int _requiredFavorPoints;

        [SerializeField] private Sprite _ritualImage;

        [SerializeField] private int _baseHoursDuration;
        [SerializeField] private int _baseMonthsDuration;

        /// <summary>
        /// Defaults to 3; the inspector limits it to between 0.1 and 10.
        /// </summary>
        [SerializeField][Range(0.1f, 10f)] private float _constMultiplier = 3;

        [OdinSerialize] private IRitualEffect[] _ritualEffects = System.Array.Empty<IRitualEffect>();
        /// <summary>
        /// Starts as one row of nine slots, and every slot is null until it is filled in.
        /// </summary>
        [OdinSerialize] private RitualItemValuePair[,] _ritualItemData = new RitualItemValuePair[1, 9];

        [SerializeField] private RitualEffectDefinitionSO _effectDefinition;

        /// <summary>
        /// Underscores become spaces before "SO" is removed; for example, "Fire_Ritual_SO" becomes
        /// "Fire Ritual SO" and then "Fire Ritual ".
        /// </summary>
        public override string ElementName => name.Replace("_", " ").Replace("SO", "");

        public string Name => _name.GetLocalizedString();
        public string Desc => _desc.GetLocalizedString();

        public Sprite RitualImage => _ritualImage;

        public int RequiredFavorPoints => _requiredFavorPoints;

        public int BaseHoursDuration => _baseHoursDuration;

        public int BaseMonthsDuration => _baseMonthsDuration;

        public float ConstMultiplier => _constMultiplier;

        public RitualItemValuePair[,] SacrificeItems => _ritualItemData;

        public GodDefinitionSO God => _god;
        internal IRitualEffect[] RitualsEffects => _ritualEffects;

        internal RitualEffectDefinitionSO EffectDefinition => _effectDefinition;

        /// <summary>
        /// Checks run in order and the first hit returns true; the subclass hook goes first and
        /// receives both the raw and the lowercased query.
        /// </summary>
        public virtual bool IsMatch(string p_searchString)
        {
            // A null query throws here, before any check runs.
            string lowerString = p_searchString.ToLower();

            if (IsSearchStringMatching(p_searchString, lowerString)) return true;
            if (ElementID.Value.ToString().ToLower().Contains(lowerString)) return true;
            if (ElementID.ToHex().ToLower().Contains(lowerString)) return true;
            if (ElementName.ToLower().Contains(lowerString)) return true;

            if (name.ToLower().Contains(lowerString)) return true;
            return false;
        }

        /// <summary>
        /// Matches nothing in the base class, so only the built-in fields below it are searched.
        /// </summary>
        protected virtual bool IsSearchStringMatching(string p_searchString, string p_lowerString)
        {
            return false;
        }

        private ItemSchemeSO Editor_DrawElement(Rect rect, ItemSchemeSO value)
        {
            return null;
        }

        private RitualItemValuePair Editor_DrawRitualItemData(Rect p_rect, RitualItemValuePair p_data)
        {
            return null;
        }

        private System.Collections.IEnumerable GetEffectsDropdown()
        {
            return null;
        }
    }
}
