/*
 * Keeps one character's Animator state, position and Y rotation in the save data under myId.
 * Events for other IDs are ignored, and every accepted move or state change is written back at
 * once. Start restores the saved values unless the game is new, then writes the current ones, and
 * dialogue events switch the Animator's emotion bool on and off.
 */
using DG.Tweening;
using UnityEngine;

public class NPCAnimator : MonoBehaviour
{
    public Animator myAnim;
    public int myState;
    public string myId;
    private string[] myPos;



    void Start()
    {
        if (myAnim == null)
        {
            myAnim = GetComponentInChildren<Animator>();
        }
        // Allocated before the first SetThisForSave, which fills it with the position as three
        // strings.
        myPos = new string[3];

        if (!SaveLoadManager.IsCurrentGameNew())
        {
            LoadStuff();
        }

        SetThisForSave();
    }

    public void OnEnable()
    {
        GameEvents.OnChangeNpcAnimationState += OnChangeState;
        GameEvents.OnBeginDialogue += EnterEmotionStateMachine;
        GameEvents.OnBeginExitingDialogue += ExitEmotionStateMachine;
        GameEvents.OnChangeNpcPosition += OnChangePosition;
        GameEvents.OnLoadSave += LoadStuff;
        GameEvents.OnSetSaveData += SetSaveData;
    }

    private void EnterEmotionStateMachine()
    {
        myAnim.SetBool("emotion", true);
    }

    /// <summary>
    /// Returns the state to 0 and fires the trigger before leaving emotion, then stops the dialogue
    /// look-at for this object's name.
    /// </summary>
    protected virtual void ExitEmotionStateMachine()
    {
        myAnim.SetInteger("state", 0);
        myAnim.SetTrigger("state_trigger");
        myAnim.SetBool("emotion", false);

        GameEvents.StopLookAtTargetOnDialogue(name);

    }

    public void OnDisable()
    {
        GameEvents.OnChangeNpcAnimationState -= OnChangeState;
        GameEvents.OnChangeNpcPosition -= OnChangePosition;
        GameEvents.OnLoadSave -= LoadStuff;
        GameEvents.OnSetSaveData -= SetSaveData;
        GameEvents.OnBeginDialogue -= EnterEmotionStateMachine;
        GameEvents.OnBeginExitingDialogue -= ExitEmotionStateMachine;
    }

    private void OnChangePosition(string id, Vector3 pos, float yRotation)
    {
        if (id == myId)
        {
            transform.position = pos;
            // Only the Y rotation is replaced; X and Z keep their current values.
            transform.rotation = Quaternion.Euler(new Vector3(transform.rotation.eulerAngles.x, yRotation, transform.rotation.eulerAngles.z));
            SetThisForSave();
        }
    }

    private void OnChangeState(string id, int state)
    {
        if (id == myId)
        {
            myAnim.SetInteger("state", state);
            myAnim.SetTrigger("state_trigger");
            myState = state;
            SetThisForSave();
        }
    }

    protected virtual void SetThisForSave()
    {
        // Concatenating with an empty string formats each float as text for SetNPCPositionState.
        myPos[0] = "" + transform.position.x;
        myPos[1] = "" + transform.position.y;
        myPos[2] = "" + transform.position.z;

        SaveLoadManager.SetNPCAnimationState(myId, myState);
        SaveLoadManager.SetNPCPositionState(myId, myPos);
        SaveLoadManager.SetNPCRotationState(myId, transform.rotation.eulerAngles.y);
    }

    /// <summary>
    /// Clears emotion, then restores state, position and Y rotation from the save data for myId.
    /// </summary>
    public virtual void LoadStuff()
    {
        myState = SaveLoadManager.GetNPCAnimationState(myId);
        myAnim.SetBool("emotion", false);
        myAnim.SetInteger("state", myState);
        transform.position = SaveLoadManager.GetNPCPositionState(myId);
        transform.rotation = Quaternion.Euler(new Vector3(transform.rotation.eulerAngles.x, SaveLoadManager.GetNPCRotationState(myId), transform.rotation.eulerAngles.z));
     }

    /// <summary>
    /// The autosave flag is ignored; every save request writes the same data.
    /// </summary>
    private void SetSaveData(bool fromAutoSave = false)
    {
        SetThisForSave();
    }
}
