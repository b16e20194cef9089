/// <summary>
/// Names six directions, one for each face of a cube.
/// </summary>
public enum Side {
    Forward,
    Back,
    Up,
    Bottom,
    Left,
    Right
}
