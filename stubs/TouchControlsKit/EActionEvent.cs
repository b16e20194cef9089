// Stands in for TouchControlsKit: the moments of a touch action.
namespace TouchControlsKit {
    public enum EActionEvent {
        Down,
        Press
    }
}
