using UnityEngine;

/// <summary>
/// Trivial extension of ItemSlot class, showing an example of ItemSlot used for equipment.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	protected override InvGameItem observedItem
	{
		// Without an equipment component the slot shows no item.
		get { return (equipment != null) ? equipment.GetItem(slot) : null; }
	}

	protected override InvGameItem Replace (InvGameItem item)
	{
		// Without equipment the swap is refused and the item is handed back unchanged.
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}
