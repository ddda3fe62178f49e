// Stand-in for Unity Localization (UnityEngine.Localization): a localized string returns the text it was given.
using System;

namespace UnityEngine.Localization
{
    [Serializable]
    public class LocalizedString
    {
        [SerializeField]
        private string _text;

        public LocalizedString()
        {
        }

        public LocalizedString(string p_text)
        {
            _text = p_text;
        }

        public bool IsEmpty => string.IsNullOrEmpty(_text);

        public string GetLocalizedString() => _text;
    }
}
