/// <summary>
/// A grid cell of a root; equal by value, so it can key the root's blocks.
/// </summary>
public struct Point {
    public int x;
    public int y;
    public int z;

    public Point(int x, int y, int z) {
        this.x = x;
        this.y = y;
        this.z = z;
    }
}
