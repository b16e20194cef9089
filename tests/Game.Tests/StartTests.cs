/*
 * Checks the state right after the scene starts: every ToolType has a registered control, slot one
 * shows Block and is selected, and slot five is empty.
 */
using System;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest {
    [Fact]
    public void StartingTheSceneRegistersEveryToolAndShowsTheQuickAccessItems() {
        foreach (ToolType type in Enum.GetValues<ToolType>()) {
            Assert.True(Build.ToolsControls.ContainsKey(type), type.ToString());
        }
        Assert.Equal("blank Block", One<Image>("Slot1").sprite.name);
        Assert.Null(One<Image>("Slot5").sprite);
        Assert.Equal(ToolType.Block, Build.SelectedTool);
    }
}
