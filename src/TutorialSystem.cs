/*
 * Singleton that shows tutorial panels from tutorialObjs by index, switches the game into
 * TUTORIAL_UI and back on Hide, and saves which panels are active through SaveLoadManager. On
 * Awake, if a save exists, each panel's saved active flag is reapplied. Show must come before Hide
 * or EnableInteraction, since both use currentTutorial.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialSystem : MonoBehaviour
{
    public static TutorialSystem instance;

    public GameObject[] tutorialObjs;
    TutorialObject currentTutorial;

    GameManager.States previousState;

    void Awake()
    {
        //Singleton
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }

        if (SaveLoadManager.HasSavedFile())
        {
            LoadStuff();
            DebugConsole.Log("Loaded Tutorial");
        }
    }

    public void Show(int index)
    {
        previousState = GameManager.instance.GetState();
        GameManager.instance.SetState(GameManager.States.TUTORIAL_UI);
        currentTutorial = tutorialObjs[index].GetComponent<TutorialObject>();
        currentTutorial.gameObject.SetActive(true);
        currentTutorial.FadeIn();
    }

    /// <summary>
    /// Overload that takes the state to return to, instead of reading the current one.
    /// </summary>
    public void Show(int index, GameManager.States state)
    {
        previousState = state;
        GameManager.instance.SetState(GameManager.States.TUTORIAL_UI);
        currentTutorial = tutorialObjs[index].GetComponent<TutorialObject>();
        currentTutorial.gameObject.SetActive(true);
        currentTutorial.FadeIn();
    }

    /// <summary>
    /// The panel is deactivated before saving, so the saved flag for a tutorial that has been seen
    /// is false.
    /// </summary>
    public void Hide()
    {
        currentTutorial.gameObject.SetActive(false);
        GameManager.instance.SetState(previousState);
        SaveTutorialsState();
    }

    public void EnableInteraction()
    {
        currentTutorial.EnableInteraction();
    }

    private void LoadStuff()
    {
        Dictionary<int, bool> states = SaveLoadManager.GetTutorialsStates();
        for (int i = 0; i < tutorialObjs.Length; i++)
        {
            Debug.Log("Loading tutorial state " + i);
            // Indexes missing from the save keep their active state from the scene.
            if (states.ContainsKey(i))
            {
                tutorialObjs[i].SetActive(states[i]);
            }
        }
    }

    private void SaveTutorialsState()
    {
        Dictionary<int, bool> tutorialsStates = new Dictionary<int, bool>();
        for (int i = 0; i < tutorialObjs.Length; i++)
        {
            Debug.Log("Saving tutorial state " + i + " " + tutorialObjs[i].activeSelf);
            tutorialsStates.Add(i, tutorialObjs[i].activeSelf);
            // Called inside the loop, so the same growing dictionary is passed once per panel, and
            // the last call holds every index.
            SaveLoadManager.SetTutorialsStates(tutorialsStates);
        }
    }
}
