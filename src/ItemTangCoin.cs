/*
 * Pickup with no overrides, so it keeps ItemControll's half-second collider delay and
 * inventory-saving trigger.
 */
using UnityEngine;

public class ItemTangCoin : ItemControll {



}
