using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Assign random stats to the equipment.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	/// <summary>
	/// Inventory to affect when the button is clicked.
	/// </summary>

	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;

		// We should be equipping a random item here, and letting the prototype's logic adjust the item's power,
		// stats, and name based on its quality and item level.
		List<InvBaseItem> items = InvDatabase.list[0].items;
		// An empty first database would leave no valid index, so nothing is equipped.
		if (items.Count == 0) return;
		int quality = 12;

		// The int overload excludes the maximum, so index stays within 0 to Count - 1.
		int index = Random.Range(0, items.Count);
		InvBaseItem baseItem = items[index];

		// Item names and stats will automatically adjust based on the item's quality and item level.
		InvGameItem item = new InvGameItem(index, baseItem);
		// Quality is drawn from 0 to 11, since the bound of 12 is excluded.
		item.quality = (InvGameItem.Quality)Random.Range(0, quality);

		// Let's pretend that the higher quality an item has, the higher level it must be
		item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
		equipment.Equip(item);
	}
}
