/// <summary>
/// An ordered pair of connection types; a struct, so two pairs of the same types are equal keys.
/// </summary>
public struct ConnectionTypeCombination {
    public ToolType conAType;
    public ToolType conBType;
}
