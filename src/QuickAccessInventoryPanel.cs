/*
 * Mirrors the QuickAccess slots as icons inside the inventory screen. Init paints every button
 * from QuickAccess.Items. OnItemAdded and OnItemRemoved then repaint a single slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuickAccessInventoryPanel : MonoBehaviour
{
	public Inventory Inventory;
	public QuickAccess QuickAccess;
	public GameObject[] Buttons;
	public Color EmptyColor;
	public Color ItemColor;

	public void Init()
	{
		for (int i = 0; i < Buttons.Length; ++i)
		{
			GameObject button = Buttons[i];
			Image image = button.GetComponent<Image>();
			// -1 marks an empty slot; any other value indexes Inventory.Items. QuickAccess.Items
			// needs at least Buttons.Length entries.
			image.color = QuickAccess.Items[i] == -1 ? EmptyColor : ItemColor;
			image.sprite = QuickAccess.Items[i] == -1 ? null : Inventory.Items[QuickAccess.Items[i]].Icon;
		}
	}

	public void OnItemAdded(int index, int itemIndex)
	{
		// itemIndex indexes Inventory.Items, while index names the button slot.
		ItemDescription itemDescription = Inventory.Items[itemIndex];
		Image image = Buttons[index].GetComponent<Image>();
		image.sprite = itemDescription.Icon;
		image.color = ItemColor;
	}

	public void OnItemRemoved(int index)
	{
		Image image = Buttons[index].GetComponent<Image>();
		image.color = EmptyColor;
		image.sprite = null;
	}
}
