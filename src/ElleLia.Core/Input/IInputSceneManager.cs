using System;

namespace ElleLia.Core.Input.Logic
{
    public interface IInputSceneManager
    {
        /// <summary>UI input is read while one of the subscribers answers true.</summary>
        event Func<bool> EnableUiInput;

        UiInputLayout UiInputLayout { get; }

        string GetBinding(string p_action);
    }
}
