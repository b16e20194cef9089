// Stands in for the Unity engine: a picture, known by its name.
namespace UnityEngine {
    public class Sprite : Object {
    }
}
