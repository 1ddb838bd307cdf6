/*
 * Plays one of several timeline cutscenes by index and then restores normal play. CallCinemachine
 * switches on the chosen director, the camera brain and the animator, optionally hides the
 * player's child object, fades the UI out and sets the game state. DirectorRoutine then waits for
 * the director to finish, calls OnDirectorStopped to undo all of that, and finally runs the
 * caller's callback. lastCinemachine and directorRoutine track the single cutscene in progress, so
 * starting a new one first tears down the current one without running its callback.
 */
using Cinemachine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

public class CinemachineController : MonoBehaviour
{
    public CinemachineBrain brainCamera;
    public PlayableDirector[] directors;
    Coroutine directorRoutine;
    public GameObject playerGO;
    public Animator animationCinemachine;
    int lastCinemachine = -1;

    /// <summary>
    /// Keeps the brain, the animator and every director off until a cutscene is requested.
    /// </summary>
    void Start()
    {
        brainCamera.enabled = false;
        animationCinemachine.enabled = false;

        foreach (var director in directors)
        {
            director.gameObject.SetActive(false);
        }
    }

    public void CallCinemachine(int id, System.Action Callback, bool hidePlayer = false)
    {
        // This teardown reads lastCinemachine from the previous call, so it has to run before
        // lastCinemachine is overwritten below.
        if (directorRoutine != null) OnDirectorStopped();

        directors[id].gameObject.SetActive(true);
        brainCamera.enabled = true;

        lastCinemachine = id;
        directorRoutine = StartCoroutine(DirectorRoutine(directors[id], Callback));
        animationCinemachine.enabled = true;

        if (hidePlayer)
        {
            playerGO = PlayerControls.instance.transform.Find("Cicera").gameObject;
            playerGO.SetActive(false);
        }

        EffectsManager.instance.FadeUI(false);
        if (GameManager.instance != null)
            GameManager.instance.SetState(GameManager.States.MachinimaAction);
    }

    IEnumerator DirectorRoutine(PlayableDirector director, System.Action Callback)
    {
        if (director != null)
        {
            // The loop ends once the director leaves the Playing state or passes 99% of its
            // duration. For example, a 10 s timeline ends the wait at 9.9 s.
            while (director.state == PlayState.Playing && director.time <= director.duration * 0.99f)
            {
                yield return null;
            }

            OnDirectorStopped();
            Callback();
        }
        else
        {
            print("[Cinemachine Controller]: ERROR - Null Director");
        }
    }

    void OnDirectorStopped()
    {
        // Depends on lastCinemachine still holding the index that CallCinemachine set. That value
        // is reset to -1 only further down.
        directors[lastCinemachine].gameObject.SetActive(false);
        brainCamera.enabled = false;
        lastCinemachine = -1;

        if (animationCinemachine)
        {
            animationCinemachine.enabled = false;
        }

        EffectsManager.instance.FadeUI(true);

        StopCoroutine(directorRoutine);
        directorRoutine = null;

        if (playerGO != null)
        {
            playerGO.SetActive(true);
            playerGO = null;
        }

        if (GameManager.instance != null)
            GameManager.instance.SetState(GameManager.States.Playing);
    }
    void SampleCallback()
    {
        print("[Cinemachine Controller]: Sample Callback.");
    }
}
