/// <summary>
/// The build tools, in the order the mouse wheel steps through them.
/// </summary>
public enum ToolType {
    Nothing,
    Block,
    Bearing,
    Wheel,
    Engine,
    DriverSeat,
    JetEngine,
    Connection
}
