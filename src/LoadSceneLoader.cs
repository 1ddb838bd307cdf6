/*
 * Waits for one confirm or cancel input from the keyboard or a joystick. E or joystick button 4
 * loads startScene. Escape or button 5 activates the scene object and hides this one. Clearing
 * verifyingInputs makes sure only one of these actions ever happens.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneLoader : MonoBehaviour {
    public GameObject scene;
    bool verifyingInputs = true;
    public string startScene = "Loader";
    void Awake(){
        // Initialized in Awake so that HasJoystick can be queried from the first Update on.
        InputController.Initialize();
    }

    // Update is called once per frame
    void Update()
    {
        if (verifyingInputs)
        {
            bool hasJoystickArida = InputController.HasJoystick();
            if ((hasJoystickArida && InputController.GetKeyDown(4)) || Input.GetKeyDown(KeyCode.E))
            {
                verifyingInputs = false;
                Load();
            }
            else if ((hasJoystickArida && InputController.GetKeyDown(5)) || Input.GetKeyDown(KeyCode.Escape))
            {
                verifyingInputs = false;
                scene.SetActive(true);
                gameObject.SetActive(false);
            }
        }
    }

    public void Load()
    {
        SceneManager.LoadScene(startScene);
    }
}
