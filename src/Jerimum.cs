/*
 * Collectable made of separate visible pieces. The number of pieces sets both total and maxTotal,
 * each collect hides the last piece, and a saved quantity hides the surplus pieces on load.
 */
using System.Collections.Generic;
using UnityEngine;

public class Jerimum : CollectableITEM
{
    public List<Transform> pieces;

    void Start()
    {
        Setup();
        Init();
        // Counting the pieces here lets Load compare the saved total against the full scene count.
        total = pieces.Count;
        maxTotal = total;

        feedbackIDNoItem = 1;
        feedbackIDDefault = 39;

        //Save
        if (HasCreateData())
        {
            Load();
        }
        else
        {
            SetThisForSave();
        }

        InitMaterialPropertyBlock();
    }

    protected override void Load()
    {
        //LoadInitQuantity
        total = SaveLoadManager.GetCollectableQuantity(this.gameObject.name);

        // Hides surplus pieces from the end of the list. For example, 5 pieces with a saved total
        // of 3 hides the last 2, keeping pieces.Count equal to total.
        int numberOfPiecesToDestroy = maxTotal - total;
        for (int i = 0; i < numberOfPiecesToDestroy; i++)
        {
            int removeIndex = pieces.Count - 1;
            pieces[removeIndex].gameObject.SetActive(false);
            pieces.RemoveAt(removeIndex);
        }

        // A saved total of 0 removes the whole object.
        if (total == 0)
            Destroy(gameObject);
    }

    public override void CollectMe(int index = 0)
    {
        if (total > 0)
        {
            total--;
            // After the decrement, total equals the last index, so the last piece is hidden and
            // the list shrinks in step with total.
            int indexToRemove = total;
            pieces[indexToRemove].transform.gameObject.SetActive(false);
            pieces.RemoveAt(indexToRemove);

            Collect(1, index);
        }
    }

    private void ShowInteractionUI(PlayerControls.ActionType act)
    {
        if (currentInteracting)
        {
            //atualiza o interationBox
            InteractBox.instance.Refresh();
            InteractBox.instance.RefreshInteractionUI(0, 0, false);
            NewInteractionUI.instance.ShowActions();
        }

    }

    protected override void OnEnable()
    {
        base.OnEnable();
        GameEvents.OnEndAction += ShowInteractionUI;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        GameEvents.OnEndAction -= ShowInteractionUI;
    }
    
    public override void SetInteractionAction()
    {
        NewInteractionUI.instance.SetAction(GetEnabledInteraction(), 0);
    }
    
}
