using UnityEngine;

/// <summary>
/// Equip all items on start.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	/// <summary>
	/// IDs of items that should be equipped on start.
	/// </summary>

	public int[] itemIDs;

	void Start ()
	{
		// A null or empty list equips nothing, but the component still removes itself below.
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment eq = GetComponent<InvEquipment>();

			if (eq == null)
			{
				eq = gameObject.AddComponent<InvEquipment>();
			}

			// Random.Range with int arguments excludes the upper bound, so quality is drawn from 0
			// to 11.
			int quality = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int itemID = itemIDs[i];
				InvBaseItem baseItem = InvDatabase.FindByID(itemID);

				// Item names and stats will automatically adjust based on the item's quality and item level.
				if (baseItem != null)
				{
					InvGameItem item = new InvGameItem(itemID, baseItem);
					item.quality = (InvGameItem.Quality)Random.Range(0, quality);
					
					// Let's pretend that the higher quality an item has, the higher level it must be
					item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
					eq.Equip(item);
				}
				else
				{
					Debug.LogWarning("Can't resolve the item ID of " + itemID);
				}
			}
		}
		// This component only equips once. Removing it leaves the InvEquipment and its items in
		// place.
		Destroy(this);
	}
}
