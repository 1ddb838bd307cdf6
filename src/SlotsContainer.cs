/*
 * Abstract base for UI containers that set and report a current slot index, with optional
 * scrolling.
 */
using UnityEngine;

public abstract class SlotsContainer: MonoBehaviour
{
    public abstract void SetCurrentSlot(int index, bool shouldScrollSlots = false);
    public abstract int GetCurrentSlot();
}
