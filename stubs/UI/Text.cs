// Stands in for the Unity engine: a UI text.
namespace UnityEngine.UI {
    public class Text : Component {
        public string text;
    }
}
