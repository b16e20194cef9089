// Stands in for the Unity engine: a UI picture with its tint; nothing is drawn.
namespace UnityEngine.UI {
    public class Image : Component {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
    }
}
