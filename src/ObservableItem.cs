/*
 * An interactable that, when used, speaks a translated observation and can move the cinematic
 * camera to set points, then return it when play resumes. It can also fire a quest trigger and
 * play a sound. The observation spoken is chosen by an index saved under the object's name, so
 * SetObservationIndex switches it to an alternative that persists across loads.
 */
using UnityEngine;

public class ObservableItem : InteractableITEM
{
    public int observationID;
    [SerializeField] private int[] m_alternativeObservationIDs;
    [SerializeField] private string observableTrigger;
    [SerializeField] private AudioClip sfxToPlay;

    public ObservableCinematicPoints observableCinematicPoints;

    /// <summary>
    /// 0 selects observationID; any n above 0 selects m_alternativeObservationIDs[n - 1].
    /// </summary>
    private int m_currentObservationIndex;

    public void SetObservationID(int value)
    {
        observationID = value;
    }

    /// <summary>
    /// Runs on every state change, but only acts for the object being interacted with once the game
    /// is back in Playing. It puts the camera back where Interact recorded it.
    /// </summary>
    public void OnGameStateChangedListener(GameManager.States state)
    {
        if (currentInteracting && GameManager.instance.state == GameManager.States.Playing)
        {
            CinematicCamera.instance.SetPosVectorLookVector(observableCinematicPoints.cameraPreviousPos, observableCinematicPoints.cameraPreviousRotation);

            GameEvents.EndCinematic();
        }
    }

    private void OnEnable()
    {
        GameEvents.OnStateChanged += OnGameStateChangedListener;
        base.OnEnable();
    }

    private void OnDisable()
    {
        GameEvents.OnStateChanged -= OnGameStateChangedListener;
        base.OnDisable();
    }

    protected override void Init()
    {
        // A new game keeps the serialized defaults; only a loaded game reads stored data.
        if (!SaveLoadManager.IsCurrentGameNew())
        {
            Load();
        }
    }

    public override void SetInteractionAction()
    {
        if (currentInteracting)
        {
            NewInteractionUI.instance.EnableWithColor(available);
            NewInteractionUI.instance.SetAction(0, 9);
        }
    }

    protected override void Load()
    {
        base.Load();
        // The saved index is read only when alternatives exist. An empty variable means the
        // default observation.
        if (m_alternativeObservationIDs.Length > 0)
        {
            string var = SaveLoadManager.GetVariable(gameObject.name);
            if (var == string.Empty)
            {
                m_currentObservationIndex = 0;
            }
            else
            {
                m_currentObservationIndex = int.Parse(var);
            }
        }
    }

    public override void Interact(int action)
    {
        if (particlesOnInteracting != string.Empty)
        {
            ParticlesPlayer.instance.PlayParticle(particlesOnInteracting, transform.position);
        }

        // The camera pose is stored before any move, so the state listener can restore it later.
        observableCinematicPoints.cameraPreviousPos = Camera.main.transform.position;
        observableCinematicPoints.cameraPreviousRotation = Camera.main.transform.rotation.eulerAngles;

        DialogueSystem.instance.SayFeedback(GetObservation());

        // The camera moves only when both index strings are set, and each must parse as an
        // integer.
        if (observableCinematicPoints.cameraPositionIndex != string.Empty && observableCinematicPoints.cameraLookAtIndex != string.Empty)
        {
            CinematicCamera.instance.SetPosAndLookAt(int.Parse(observableCinematicPoints.cameraPositionIndex), int.Parse(observableCinematicPoints.cameraLookAtIndex));
        }

        if (observableTrigger != string.Empty)
        {
            GameEvents.Interact(observableTrigger);
        }

        if (sfxToPlay != null)
        {
            AudioController.PlaySfx(sfxToPlay, Vector3.zero);
        }
    }

    public void SetObservationIndex(int newIndex)
    {
        m_currentObservationIndex = newIndex;
        SaveLoadManager.SetVariable(gameObject.name, newIndex.ToString());
    }

    /// <summary>
    /// Example with two alternatives: index 0 gives observationID, index 2 gives the second
    /// alternative, and index 3 or more gives an empty string.
    /// </summary>
    protected string GetObservation()
    {
        if (m_currentObservationIndex == 0)
        {
            return LoadInteractionsXML.instance.GetTranslatedObservation(this.observationID);
        }
        else if (m_currentObservationIndex - 1 < m_alternativeObservationIDs.Length)
        {
            return LoadInteractionsXML.instance.GetTranslatedObservation(m_alternativeObservationIDs[m_currentObservationIndex - 1]);
        }
        else
        {
            return string.Empty;
        }

    }

    [System.Serializable]

    public class ObservableCinematicPoints
    {
        public Vector3 cameraPreviousPos;
        public Vector3 cameraPreviousRotation;

        /// <summary>
        /// Cinematic point indices kept as strings; an empty string means no camera move.
        /// </summary>
        public string cameraPositionIndex = string.Empty, cameraLookAtIndex = string.Empty;
    }
}
