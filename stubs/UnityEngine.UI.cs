// Stand-in for Unity's UnityEngine.UI library: the Text and Image that the HUD shows.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Color color;
    }
}
