/*
 * An IControl whose enter, exit, tick and use callbacks all do nothing.
 */
using UnityEngine;

public class NothingControl : IControl {
    public void OnEnter() {
        
    }

    public void onExit() {
        
    }

    public void OnFixedUpdate() {
        
    }

    public void OnUse() {
        
    }
}
