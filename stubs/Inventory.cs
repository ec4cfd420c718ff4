// Stand-in for NGUI's inventory example: item database, items, equipment and the item slot that the
// equipment scripts use.
using System.Collections.Generic;
using UnityEngine;

public class InvBaseItem
{
    public enum Slot { None, Weapon, Shield, Body, Boots }

    public int id;
    public string name;
    public Slot slot;
    public int minItemLevel = 1;
    public int maxItemLevel = 50;
}

public class InvGameItem
{
    // Twelve grades, lowest first.
    public enum Quality { Junk, Poor, Plain, Common, Good, Fine, Great, Superb, Rare, Heroic, Mythic, Unique }

    public int id;
    public InvBaseItem baseItem;
    public Quality quality = Quality.Common;
    public int itemLevel = 1;

    public InvGameItem(int id, InvBaseItem baseItem)
    {
        this.id = id;
        this.baseItem = baseItem;
    }

    public string name => quality + " " + baseItem.name + " (level " + itemLevel + ")";
}

public class InvDatabase : MonoBehaviour
{
    public static List<InvDatabase> list = new List<InvDatabase>();
    public List<InvBaseItem> items = new List<InvBaseItem>();

    void Awake() => list.Add(this);
    void OnDestroy() => list.Remove(this);

    public static InvBaseItem FindByID(int id)
    {
        foreach (var db in list)
        {
            var item = db.items.Find(i => i.id == id);
            if (item != null) return item;
        }
        return null;
    }
}

public class InvEquipment : MonoBehaviour
{
    readonly Dictionary<InvBaseItem.Slot, InvGameItem> equipped = new Dictionary<InvBaseItem.Slot, InvGameItem>();

    /// <summary>Puts the item in its own slot and returns the item it replaced.</summary>
    public InvGameItem Equip(InvGameItem item) => Replace(item.baseItem.slot, item);

    /// <summary>An item made for another slot is handed back unchanged.</summary>
    public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
    {
        if (item != null && item.baseItem.slot != slot) return item;
        var previous = GetItem(slot);
        equipped[slot] = item;
        return previous;
    }

    public InvGameItem GetItem(InvBaseItem.Slot slot) => equipped.TryGetValue(slot, out var item) ? item : null;
}

/// <summary>Shows the observed item's name on its label; a click picks the item up or puts the held one down.</summary>
public abstract class UIItemSlot : MonoBehaviour
{
    public UILabel label;
    static InvGameItem held;
    InvGameItem shown;

    protected abstract InvGameItem observedItem { get; }
    protected abstract InvGameItem Replace(InvGameItem item);

    void OnClick() => held = Replace(held);

    void Update()
    {
        if (observedItem == shown) return;
        shown = observedItem;
        if (label != null) label.text = shown == null ? "(empty)" : shown.name;
    }
}
