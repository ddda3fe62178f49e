// Stand-in for TextMesh Pro (TMPro): a UI text that holds its string. Nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text { get; set; } = "";

        public void SetText(string p_text) => text = p_text;
    }
}
