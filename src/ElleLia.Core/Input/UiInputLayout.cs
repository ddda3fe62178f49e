/*
 * UI actions whose names are their binding keys; Perform is internal, so only this assembly raises
 * OnPerformed for its listeners.
 */
using System;

namespace ElleLia.Core.Input.Logic
{
    public class UiInputLayout
    {
        public InputAction ClosePanel { get; } = new InputAction("ClosePanel");
    }

    public class InputAction
    {
        public InputAction(string p_name)
        {
            Name = p_name;
        }

        public event Action OnPerformed;

        public string Name { get; }

        internal void Perform() => OnPerformed?.Invoke();
    }
}
