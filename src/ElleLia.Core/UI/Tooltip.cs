using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

namespace ElleLia.Core.UI.Logic
{
    /// <summary>A tooltip of a panel. There are no pointer positions here, so it shows where it stands.</summary>
    public class Tooltip : MonoBehaviour
    {
        [SerializeField]
        private TooltipReferences _tooltipReferences = new TooltipReferences();

        public TooltipReferences TooltipReferences => _tooltipReferences;

        public void ShowTooltipAndSnapToMouse() => gameObject.SetActive(true);

        public void HideTooltip() => gameObject.SetActive(false);
    }

    [Serializable]
    public class TooltipReferences
    {
        [SerializeField]
        private TextMeshProUGUI[] _texts = Array.Empty<TextMeshProUGUI>();

        /// <summary>The tooltip's texts by the name of their game object.</summary>
        public IReadOnlyDictionary<string, TextMeshProUGUI> Texts => _texts.ToDictionary(p_text => p_text.gameObject.name);
    }
}
