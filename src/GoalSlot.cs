/*
 * Holds a goal entry's state icon, description, goal data and tween, and finds its parent object
 * when first needed.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoalSlot : MonoBehaviour
{
    public Image state;
    public Text description;
    public GameObject parentObject;
    public NewLoadQuestsXML.GoalData goalData;
    public DG.Tweening.Tweener tweener;

    /// <summary>
    /// When no parent object is assigned, it is taken from the transform's parent on first request.
    /// </summary>
    public GameObject GetParentObject()
    {
        if(parentObject == null)
            Init();

        return parentObject;
    }

    void Init()
    {
        parentObject = transform.parent.gameObject;
    }
}
