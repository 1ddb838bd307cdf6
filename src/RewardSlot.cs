/*
 * Holds the icon image and name text for one reward entry.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class RewardSlot : MonoBehaviour
{
    public Image itemIcon;
    public Text itemName;
    
}
