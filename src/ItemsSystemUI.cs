/*
 * Base contract for inventory UI panels: set up, read input, open and close.
 */
using UnityEngine;

public abstract class ItemsSystemUI : MonoBehaviour
{
    public abstract void Initialize();
    public abstract void VerifyInputs();
    public abstract void Toggle();
    public abstract void UnToggle();
}
