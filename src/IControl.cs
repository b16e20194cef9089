/// <summary>
/// A build tool that BuildController runs while it is selected.
/// </summary>
public interface IControl {
    void OnEnter();
    void onExit();
    void OnFixedUpdate();
    void OnUse();
}
