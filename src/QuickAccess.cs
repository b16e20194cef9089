using UnityEngine;

/// <summary>
/// An inventory index for each quick-access slot, -1 when empty; both panels are told of each
/// change.
/// </summary>
public class QuickAccess : MonoBehaviour {
    public int[] Items = { -1, -1, -1, -1, -1 };
    public QuickAccessPanel QuickAccessPanel;
    public QuickAccessInventoryPanel QuickAccessInventoryPanel;

    /// <summary>
    /// Fills the first empty slot; with none empty, nothing is added.
    /// </summary>
    public void AddItem(int itemIndex) {
        int index = System.Array.IndexOf(Items, -1);
        if (index == -1) {
            return;
        }
        Items[index] = itemIndex;
        QuickAccessPanel.OnItemAdded(index, itemIndex);
        QuickAccessInventoryPanel.OnItemAdded(index, itemIndex);
    }

    public void RemoveItem(int index) {
        Items[index] = -1;
        QuickAccessPanel.OnItemRemoved(index);
        QuickAccessInventoryPanel.OnItemRemoved(index);
    }
}
