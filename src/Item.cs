using UnityEngine;

/// <summary>
/// An inventory item: its kind, and the hint shown while the pointer is over it.
/// </summary>
public class Item : MonoBehaviour
{
    public ItemType itemType;
    public string itemDiscription;
}
