/*
 * Declares no members of its own; all behaviour comes from InteractableITEM.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using DG.Tweening;

public class StonePile : InteractableITEM
{

}
