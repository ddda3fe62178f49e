/*
 * Scene element holding a map from action names to key names. PressKey compares the pressed key
 * with the ClosePanel binding, ignoring case, and performs that action only while UI input is
 * enabled. Any other key returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.Core.Input.Logic
{
    /// <summary>Turns the host's key presses into the actions bound to them.</summary>
    public class InputSceneManager : LogicManager<ISceneContainer>, IInputSceneManager
    {
        private readonly IReadOnlyDictionary<string, string> _bindings;

        public InputSceneManager(ISceneContainer p_container, IReadOnlyDictionary<string, string> p_bindings) : base(p_container)
        {
            _bindings = p_bindings;
        }

        public event Func<bool> EnableUiInput;

        public UiInputLayout UiInputLayout { get; } = new UiInputLayout();

        /// <summary>
        /// Any stops at the first subscriber that answers true; with no subscribers, the ?? gives
        /// false.
        /// </summary>
        private bool IsUiInputEnabled => EnableUiInput?.GetInvocationList().Any(p_enable => ((Func<bool>)p_enable)()) ?? false;

        public string GetBinding(string p_action)
        {
            // An unbound action yields an empty string.
            return _bindings.TryGetValue(p_action, out string key) ? key : "";
        }

        /// <summary>The host's key press; returns whether an action was performed.</summary>
        public bool PressKey(string p_key)
        {
            // For example, with ClosePanel bound to "Escape", pressing "escape" performs it.
            if (IsUiInputEnabled && string.Equals(GetBinding(UiInputLayout.ClosePanel.Name), p_key, StringComparison.OrdinalIgnoreCase))
            {
                UiInputLayout.ClosePanel.Perform();
                return true;
            }

            return false;
        }
    }
}
