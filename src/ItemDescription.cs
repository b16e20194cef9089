/*
 * Serializable record of an item's name, description, icon and tool type.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemDescription {
    public string Name;
    public string Description;
    public Sprite Icon;
    public ToolType ItemType;
}
