/*
 * Shows the player's world position and yaw in this object's Text while the game is in the Playing
 * state.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerCoordinates : MonoBehaviour
{
    Text text;
    Transform playerTransform;

    // Start is called before the first frame update
    void Start()
    {
        text = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.instance.state == GameManager.States.Playing)
        {
            // The name lookup repeats each playing frame until it succeeds, and the text starts
            // updating on the frame after.
            if (playerTransform == null)
            {
                var go = GameObject.Find("Player");
                if (go != null)
                {
                    playerTransform = go.transform;
                }
            }
            else
            {
                text.text = "x: " + playerTransform.position.x + " / y: " + playerTransform.position.y + " / z: " + playerTransform.position.z + " \n" + "a: " + playerTransform.eulerAngles.y;
            }
        }
    }
}
