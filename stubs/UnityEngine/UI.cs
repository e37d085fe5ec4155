// Stand-in for Unity's UI package (UnityEngine.UI: Text, Image, Button, Slider). Nothing is drawn;
// the host's show command prints the active Texts.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour { public Color color = new Color(1, 1, 1, 1); }

    public class Text : Graphic { public string text = ""; }

    public class Image : Graphic
    {
        public Sprite sprite;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public struct ColorBlock { public Color normalColor; }

    public class Button : MonoBehaviour { public ColorBlock colors; }

    public class Slider : MonoBehaviour
    {
        public float value;
        public float maxValue = 1f;
    }
}
