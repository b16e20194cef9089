/*
 * Checks the inventory popup and its link to the five quick-access slots by typing clicks, scroll
 * steps and waits, then reading the popup, the QuickAccess item ids and the selected build tool.
 * Each test starts with the popup open, and QuickAccess.Items holds one item id per slot, with -1
 * for an empty slot.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InventoryTests : GameTest {
    private static Image[] Slots {
        // The template Item image comes first and its clones follow, which fixes the indexes the
        // tests read.
        get { return All<Image>("Item").Concat(All<Image>("Item(Clone)")).ToArray(); }
    }

    private QuickAccess QuickAccess {
        get { return Game.InventoryPopup.QuickAccess; }
    }

    public InventoryTests() {
        Play("wait 30", "click Inventory");
    }

    [Fact]
    public void TheInventoryButtonOpensThePopupWithItsItemsFirst() {
        Assert.True(Game.InventoryPopup.gameObject.activeSelf && Game.InventoryPopup.DarkBack.activeSelf);
        Assert.Equal(36, Slots.Length);
        // Seven items fill slots 0 to 6 and every later slot is empty.
        Assert.Equal("blank Wiring tool", Slots[6].sprite.name);
        Assert.All(Slots.Skip(7), slot => Assert.Null(slot.sprite));
        Assert.Equal(Game.InventoryPopup.EmptyColor, Slots[7].color);
        Play("click Close");
        Assert.False(Game.InventoryPopup.gameObject.activeSelf || Game.InventoryPopup.DarkBack.activeSelf);
    }

    [Fact]
    public void ClickingAnItemSelectsItAndAnEmptySlotDoesNothing() {
        Play("click Item(Clone) 3");
        Assert.Equal("Engine", Game.InventoryPopup.ItemName.text);
        Assert.Equal("Turns the bearings wired to it.", Game.InventoryPopup.ItemDescription.text);
        Assert.True(Game.InventoryPopup.Selection.gameObject.activeSelf);
        // The waits keep these clicks apart, unlike the back-to-back double click in the next
        // test. Clicking empty slot 20 keeps Engine selected, so Add puts its id 3 in the fifth
        // slot, the first empty one.
        Play("wait 30", "click Item(Clone) 20", "wait 30", "click Add");
        Assert.Equal("Engine", Game.InventoryPopup.ItemName.text);
        Assert.Equal(3, QuickAccess.Items[4]);
    }

    [Fact]
    public void ADoubleClickOrTheAddButtonPutsTheSelectedItemInTheFirstEmptySlot() {
        // Add with no item chosen leaves slot five at -1.
        Play("click Add", "click Slot5");
        Assert.Equal(-1, QuickAccess.Items[4]);
        Play("click Item(Clone) 5", "click Item(Clone) 5");
        Assert.Equal(5, QuickAccess.Items[4]);
        Assert.Equal("blank Jet engine", One<Image>("Slot5").sprite.name);
        Assert.Equal("blank Jet engine", One<Image>("Remove5").sprite.name);
        Assert.Equal(ToolType.JetEngine, Build.SelectedTool);
    }

    [Fact]
    public void ARemoveButtonEmptiesTheSlotInBothAndTheSelectedOnesToolBecomesNothing() {
        // Removing slot two keeps Block because slot one is the selected slot. Removing slot one
        // then clears the tool.
        Play("click Remove2");
        Assert.Equal(ToolType.Block, Build.SelectedTool);
        Play("click Remove1");
        Assert.Equal(new[] { -1, -1, 2, 3, -1 }, QuickAccess.Items);
        Assert.Null(One<Image>("Slot1").sprite);
        Assert.Equal(Game.QuickAccessPanel.EmptyColor, One<Image>("Remove1").color);
        Assert.Equal(ToolType.Nothing, Build.SelectedTool);
    }

    [Fact]
    public void ClickingAQuickAccessSlotPicksItsTool() {
        Play("click Close", "click Slot3");
        Assert.Equal(ToolType.Wheel, Build.SelectedTool);
        Assert.Equal(0, Game.QuickAccessPanel.Selection.localPosition.x);
        Play("click Slot5");
        Assert.Equal(ToolType.Nothing, Build.SelectedTool);
    }

    [Fact]
    public void TheMouseWheelStepsThroughEveryToolBothWaysWrappingAround() {
        // Two steps back from Block wrap around to Connection. The first step forward then wraps
        // again, and each later step must reach the next enum value in declaration order.
        Play("click Close", "scroll -1", "scroll -1");
        Assert.Equal(ToolType.Connection, Build.SelectedTool);
        foreach (ToolType tool in Enum.GetValues<ToolType>()) {
            Play("scroll 1");
            Assert.Equal(tool, Build.SelectedTool);
        }
    }
}
