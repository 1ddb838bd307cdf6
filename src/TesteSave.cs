/*
 * On start, saves the player's position and prayed flag, then immediately loads the save back.
 */
using UnityEngine;

public class TesteSave : MonoBehaviour
{
    void Start()
    {
        SaveLoadManager.SetPlayerPosition(PlayerControls.instance.transform.position);
        SaveLoadManager.Save(SaveLoadManager.GetHasPrayed());
        SaveLoadManager.Load();
    }
}
