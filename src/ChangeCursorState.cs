using UnityEngine;

public class ChangeCursorState : MonoBehaviour
{
    [SerializeField] private bool hide;

    // Start is called before the first frame update
    void Start()
    {
        GameEvents.HideCursor(hide);
    }

}
