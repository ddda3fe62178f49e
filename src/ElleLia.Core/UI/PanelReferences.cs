/*
 * Inspector-set references of a panel: the canvas group that ShowHidePanel switches, and the
 * panel's UI elements.
 */
using System;
using UnityEngine;

namespace ElleLia.Core.UI.Data
{
    [Serializable]
    public class PanelReferences
    {
        [SerializeField]
        private CanvasGroup _canvasGroup;

        [SerializeField]
        private UiElement[] _panelElements = Array.Empty<UiElement>();

        public CanvasGroup CanvasGroup => _canvasGroup;

        public UiElement[] PanelElements => _panelElements;
    }
}
