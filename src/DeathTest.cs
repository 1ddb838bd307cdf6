using UnityEngine;

public class DeathTest : MonoBehaviour
{
    [SerializeField]
    private bool m_diedOfHunger = true;



    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.M))
        {
            PlayerData.instance.Die(m_diedOfHunger);
        }    
    }
}
