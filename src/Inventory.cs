using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every item that can be built; the popup and the quick-access slots refer to them by index.
/// </summary>
public class Inventory : MonoBehaviour {
    public List<ItemDescription> Items;
}
