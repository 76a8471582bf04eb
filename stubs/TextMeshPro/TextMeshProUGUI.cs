// Stand-in for TextMesh Pro's UI text: its text and colour, no drawing.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text;
    }
}
