using UnityEngine;

public abstract class SlotsContainer: MonoBehaviour
{
    public abstract void SetCurrentSlot(int index, bool shouldScrollSlots);
    public abstract int GetCurrentSlot();
}
