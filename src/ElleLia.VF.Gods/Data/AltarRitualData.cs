/*
 * Serializable pairing of a ritual config with a timeline asset, both read-only; the group label
 * falls back to "Missing" when no config is set.
 */
using System;

using UnityEngine;
using UnityEngine.Timeline;

namespace ElleLia.VF.Gods.Data
{
    [Serializable]
    public class AltarRitualData
    {
        [SerializeField] private RituralConfigSO _config;
        [SerializeField] private TimelineAsset _timelineAsset;

        private string _groupName => $"Ritual: {_config?.ElementName ?? "Missing"}";

        public RituralConfigSO Config => _config;
        public TimelineAsset TimelineAsset => _timelineAsset;

        private AltarRitualData(RituralConfigSO p_config)
        {
            _config = p_config;
        }
    }
}
