// Stand-in for TextMesh Pro (TMPro): TMP_Text is a UI Graphic holding its text; no text layout or rendering.
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        string _text = "";

        public string text { get => _text; set => _text = value; }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
