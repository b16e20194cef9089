/*
 * Shows the QuickAccess slots in the game HUD and tracks which one is selected. Init paints the
 * slots, then selects slot 0. Every selection, and every add or removal on the selected slot,
 * passes that slot's ToolType to BuildController; empty slots pass ToolType.Nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuickAccessPanel : MonoBehaviour
{
	public Inventory Inventory;
	public QuickAccess QuickAccess;
	public GameObject[] Buttons;
	public Color EmptyColor;
	public Color ItemColor;
	public BuildController BuildController;
	public Transform Selection;

	/// <summary>
	/// Button slot currently selected; it also indexes QuickAccess.Items.
	/// </summary>
	private int SelectedIndex;

	public void Init()
	{
		for (int i = 0; i < Buttons.Length; ++i)
		{
			GameObject button = Buttons[i];
			Image image = button.GetComponent<Image>();
			image.color = QuickAccess.Items[i] == -1 ? EmptyColor : ItemColor;
			image.sprite = QuickAccess.Items[i] == -1 ? null : Inventory.Items[QuickAccess.Items[i]].Icon;
		}

		SelectedIndex = 0;
		UpdateSelection();
	}

	public void OnItemAdded(int index, int itemIndex)
	{
		ItemDescription itemDescription = Inventory.Items[itemIndex];
		Image image = Buttons[index].GetComponent<Image>();
		image.sprite = itemDescription.Icon;
		image.color = ItemColor;
		// Only the selected slot changes the active tool.
		if(index == SelectedIndex)
		{
			BuildController.Change(itemDescription.ItemType);
		}
	}

	public void OnItemRemoved(int index)
	{
		Image image = Buttons[index].GetComponent<Image>();
		image.color = EmptyColor;
		image.sprite = null;
		if (index == SelectedIndex)
		{
			BuildController.Change(ToolType.Nothing);
		}
	}

	public void OnButtonClicked(int index)
	{
		SelectedIndex = index;
		UpdateSelection();
	}

	void UpdateSelection()
	{
		// Slots sit 100 units apart with slot 2 at x = 0, e.g. slot 0 gives x = -200 and slot 4
		// gives x = 200.
		Selection.localPosition = new Vector3((SelectedIndex - 2) * 100, 50, 0);

		// -1 here means an empty slot, which leaves itemToolType as Nothing.
		int itemIndex = QuickAccess.Items[SelectedIndex];

		ToolType itemToolType = ToolType.Nothing;
		if (itemIndex != -1)
		{
			ItemDescription itemDescription = Inventory.Items[itemIndex];
			itemToolType = itemDescription.ItemType;
		}

		BuildController.Change(itemToolType);
	}
}
