/*
 * Runs the 36-slot inventory grid. Init clones the first button into the slots, paints icons from
 * Inventory.Items and wires clicks to OnItemClick. A click selects a filled slot and shows its
 * name and description. A second click soon after adds the current selection to QuickAccess.
 * ShowPopup and Close toggle the panel and its backdrop; showing also requests an interstitial ad.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class InventoryPopup : MonoBehaviour
{
	public GameObject DarkBack;
	public Inventory Inventory;
	public QuickAccess QuickAccess;
	public GameObject FirstButton;
	public Color EmptyColor;
	public Color ItemColor;
	public Transform Selection;
	public Text ItemName;
	public Text ItemDescription;
	int _lastClickedItemIndex = 0;
	float _lastClickedItemTime = 0;

	private int SelectedIndex = -1;
	private List<GameObject> Items = new List<GameObject>();

	public void Init()
	{
		Transform parent = FirstButton.transform.parent;
		Items.Add(FirstButton);
		// The template counts as slot 0, so 35 clones under the same parent make 36 slots.
		for (int i = 1; i < 36; ++i)
		{
			Items.Add(Instantiate(FirstButton, parent));
		}

		for (int i = 0; i < 36; ++i)
		{
			GameObject button = Items[i];
			Button b = button.GetComponent<Button>();
			Image image = button.GetComponent<Image>();
			// Slots past the end of Inventory.Items get no sprite, and the null sprite selects
			// EmptyColor on the next line.
			image.sprite = i < Inventory.Items.Count ? Inventory.Items[i].Icon : null;
			image.color = image.sprite != null ? ItemColor : EmptyColor;
			// A per-iteration copy gives each listener its own slot number instead of the shared
			// loop variable.
			int index = i;
			b.onClick.AddListener(() => { OnItemClick(index); });
		}

		ItemName.text = string.Empty;
		ItemDescription.text = string.Empty;

		Selection.gameObject.SetActive(false);
	}

	public void ShowPopup()
	{
		Analytics.LogEvent("show inventory");
		gameObject.SetActive(true);
		DarkBack.SetActive(true);
		Ads.ShowInterstitial();
	}
	
	public void Close()
	{
		Analytics.LogEvent("close inventory");
		DarkBack.SetActive(false);
		gameObject.SetActive(false);
	}
	
	public void OnItemClick(int index)
	{
		// A click within Consts.DoubleClickInterval of the last recorded one adds SelectedIndex,
		// the slot chosen before, whatever slot was clicked now.
		if(_lastClickedItemTime + Consts.DoubleClickInterval > Time.time)
		{
			OnAddToQuickAccessClick();
		}
		else
		{
			Analytics.LogEvent("inventory item clicked");
			// Empty slots return before the click time is recorded, so they neither change the
			// selection nor start a double click.
			if(index >= Inventory.Items.Count)
			{
				return;
			}

			GameObject item = Items[index];
			Selection.gameObject.SetActive(true);
			Selection.position = item.transform.position;
			SelectedIndex = index;
			ItemName.text = Inventory.Items[index].Name;
			ItemDescription.text = Inventory.Items[index].Description;
			_lastClickedItemTime = Time.time;
			_lastClickedItemIndex = index;
		}
	}

	public void OnAddToQuickAccessClick()
	{
		Analytics.LogEvent("add to quick access clicked");
		// -1 means nothing has been selected since the popup was created.
		if(SelectedIndex != -1)
		{
			Analytics.LogEvent("added to quick access");
			QuickAccess.AddItem(SelectedIndex);
		}
	}

	public void OnQuickAccessItemRemovedClicked(int index)
	{
		Analytics.LogEvent("removed from quick access");
		QuickAccess.RemoveItem(index);
	}
}
