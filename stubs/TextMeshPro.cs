// Stand-in for TextMeshPro, not TextMeshPro itself: a UI label that keeps its text.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public string text;

        public void SetText(string value)
        {
            text = value;
        }
    }
}
