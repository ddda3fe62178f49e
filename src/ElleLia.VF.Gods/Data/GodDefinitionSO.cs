/*
 * Editor-created asset describing one god: icon, localized name and description, cooldowns for
 * rituals, sacrifices and outcomes, starting favor points and a Wwise sound event, all read
 * through getters. As a database element, its display name is derived from the asset name.
 */
using AK.Wwise;

using ElleLia.Core.Architecture.Data;

using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.Gods.Data
{
    [CreateAssetMenu(menuName = "Configs/Gods/Gods Config")]
    public sealed class GodDefinitionSO : DatabaseElementSO
    {
        [SerializeField] private Sprite _icon;
        [SerializeField] private LocalizedString _name;
        [SerializeField] private LocalizedString _description;

        [SerializeField] private ulong _ritualCooldownInHours;
        [SerializeField] private ulong _sacrificeCooldownInHours;
        [SerializeField] private ulong _outcomeCooldownTimeInMinutes;

        [Tooltip("This points will be added after altar blueprint is built")]
        [SerializeField][Range(0, 100)] private int _startFavorPoints;

        [SerializeField] private Event _ritualOrSacrificeSfx;
        
        public Sprite Icon => _icon;

        /// <summary>
        /// Resolves the localized string on every read, so the text follows the currently selected
        /// locale.
        /// </summary>
        public string Name => _name.GetLocalizedString();

        public string Description => _description.GetLocalizedString();

        public int StartFavorPoints => _startFavorPoints;

        public ulong RitualCooldownInHours => _ritualCooldownInHours;

        public ulong SacrificeCooldownInHours => _sacrificeCooldownInHours;

        public ulong OutcomeCooldownTimeInMinutes => _outcomeCooldownTimeInMinutes;

        /// <summary>
        /// "SO" is removed before underscores become spaces; for example, "Sun_God_SO" becomes
        /// "Sun_God_" and then "Sun God ".
        /// </summary>
        public override string ElementName => name.Replace("SO", "").Replace("_", " ");

        public Event RitualOrSacrificeSfx => _ritualOrSacrificeSfx;
    }
}
