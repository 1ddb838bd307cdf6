/*
 * Walks through a fixed sequence of menu screens, showing each one by reactivating its object and
 * enabling its fade. Start hands the new-game index to PickSlot and shows the first step. Later
 * steps come from NextStep events. A ChangeStep event only sets the index, so the following
 * NextStep continues right after it. Steps marked showOnlyOnce are skipped once a scene has been
 * loaded before.
 */
using UnityEngine;

public class MenusController : MonoBehaviour {

    [SerializeField] private Step[] steps;

    [System.Serializable]
	public struct Step {
        public GameObject stepObject;
        public FadeImage fadeScript;
        public bool showOnlyOnce;
        public bool canGoBack;
    }

    /// <summary>
    /// The index of the current menu in the steps array
    /// </summary>
    private int currentStep = -1;

    [SerializeField]
    private PickSlot m_pickSlot;
    [SerializeField]
    private int m_newGameIndex;

    private void Start() {
        if(m_pickSlot != null) {
            m_pickSlot.SetPreviousStep(m_newGameIndex);
        }
        NextStep();
    }

    private void NextStep() {
        // Starting from -1 makes the first call show step 0. After ChangeStep(3), the next call
        // shows step 4.
        currentStep = currentStep + 1;
        if (currentStep < steps.Length) {
            if (steps[currentStep].showOnlyOnce && SaveLoadManager.HasLoadedASceneBefore()) {
                NextStep();
            } else {
                // Turning the object off and on again re-runs its disable and enable callbacks
                // even if it was already active.
                steps[currentStep].stepObject.SetActive(false);
                steps[currentStep].stepObject.SetActive(true);
                steps[currentStep].fadeScript.enabled = true;
            }
        } else {
            Debug.Log("Index out of range.");
        }
    }



    /* Change menu */
    private void ChangeStep(int step) {
        currentStep = step;
    }

    private void OnEnable() {
        GameEvents.OnNextStepCall += NextStep;
        GameEvents.OnChangeStep += ChangeStep;
    }

    private void OnDisable() {
        GameEvents.OnNextStepCall -= NextStep;
        GameEvents.OnChangeStep -= ChangeStep;
    }
}
