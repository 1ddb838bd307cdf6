/*
 * Plays the player's death sequence as a chain of steps, each started by a finished screen fade.
 * InitDeathSequence fades to black and arms the "first" flags. OnFadeEnd, fired by
 * GameEvents.OnFadeEnded, consumes one flag per finished fade. The first blackout shows the death
 * texts, respawns the player at the last save spot and fades back. The first clear screen plays
 * the death animation and, through three Invoke steps, starts a second blackout. The second
 * blackout restores gameplay control and the camera, and the final clear screen returns the game
 * to Playing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Cinemachine;

public class DeathMenu : MonoBehaviour {
    /// <summary>
    /// Assigned in Start, so it is null until this component's Start has run.
    /// </summary>
    public static DeathMenu instance = null;

    public enum DeathType { STARVATION, DEHYDRATATION }
    private DeathType deathCause;

    private CanvasGroup deathScreenAlphaController;
    public Camera playerOnlyCamera;
    /// <summary>
    /// Id of the feedback entry whose '|'-separated lines are picked at random after respawn.
    /// </summary>
    public int postDeathId = 49;
    public Text title;
    public Text deathCauseText;

    public float blackScreenFadeInTime = 2f;
    public float deathCauseFadeInTime = 2f;
    public float autoCloseDeathMenuTime = 5f;

    public Animator animationDeathUI;

    /// <summary>
    /// One flag per expected fade end, cleared before its handler runs so a repeated fade event
    /// cannot replay a step.
    /// </summary>
    bool listenToFadeInFirst;
    bool listenToFadeInSecond;
    bool listenToFadeOutFirst;
    bool listenToFadeOutSecond;

    private void Start()
    {
        deathScreenAlphaController = GetComponent<CanvasGroup>();
        if(playerOnlyCamera == null)
        {
            // Used only when no camera is assigned in the Inspector; it looks the camera up by
            // object name.
            playerOnlyCamera = GameObject.Find("PlayerOnlyCamera").GetComponent<Camera>();
        }

        instance = this;
    }

    public void InitDeathSequence(DeathType dt)
    {
        AudioController.PlaySfxForceSilence("tela_morte", 10);
        MenusManagerUI.instance.isOnFireCamp = false;
        deathCause = dt;
        GameManager.instance.SetState(GameManager.States.DEATH_EVENT);
        EffectsManager.instance.FadeScreen(1f, 1.5f);

        listenToFadeOutFirst = true;
        listenToFadeInFirst = true;

        // The second-stage flags are cleared so leftovers from an earlier death cannot fire early.
        listenToFadeOutSecond = false;
        listenToFadeInSecond = false;
    }

    private void ShowDeathTile()
    {
        // The Invoke chain waits 0.5 s, then 2 s, then 1 s, so the second fade starts 3.5 s after
        // the first one clears. The methods are found by their string names, so renaming them
        // breaks the chain.
        Invoke("ShowDeathCause", .5f);
    }

    public void ShowDeathCause()
    {
        Invoke("StartEndOfDeathSequence", 2f);
    }

    public void StartEndOfDeathSequence()
    {
        Invoke("StartSecondFadeIn", 1f);
    }
    
    private void StartSecondFadeIn() {
        EffectsManager.instance.FadeScreen(1f, 1.0f);

        listenToFadeOutSecond = true;
        listenToFadeInSecond = true;
    }
        
    private void ListenToFadeInFirst()
    {
        title.text = LoadUITexts.instance.GetTranslatedText(500);

        // The cause text follows the DeathType passed to InitDeathSequence or SetDeathCause.
        switch (deathCause)
        {
            case DeathType.STARVATION:
                deathCauseText.text = LoadUITexts.instance.GetTranslatedText(46);
                break;
            case DeathType.DEHYDRATATION:
                deathCauseText.text = LoadUITexts.instance.GetTranslatedText(47);
                break;
            default:
                break;
        }

        // liga a camera do player
        playerOnlyCamera.enabled = true;
        CameraControlBradenor.instance.mode = CameraControlBradenor.Modes.CINEMATIC;
        // A zero-duration fade shows the death UI instantly.
        deathScreenAlphaController.DOFade(1f, 0f);


        GameEvents.DoAction(PlayerControls.ActionType.ACTION_DEATH, null, GameManager.States.DoingAction);
        

        // The respawn and camera placement happen while the screen is black, so the jump is
        // hidden.
        PlayerAnimator.instance.SpawnAtLastSaveSpot();
        CameraControlBradenor.instance.SetPosition(SaveSpot.currentSaveSpot.cameraSpot.position);
        CameraControlBradenor.instance.LookAt(SaveSpot.currentSaveSpot.loadSpot.position + Vector3.up);
        // When this fade ends, OnFadeEnd runs ListenToFadeOutFirst.
        EffectsManager.instance.FadeScreen(0f, 1f);

    }

    private void ListenToFadeInSecond()
    {
        // Ends the death action in whatever state the game is currently in.
        PlayerControls.instance.EndAction(GameManager.instance.GetState());

        PlayerControls.instance.SetAnimationToIdle();
        deathScreenAlphaController.DOFade(0f, 0f);
        GameEvents.RespawnOnDeathOfPlayerEventFirer();
        playerOnlyCamera.enabled = false;
        CameraControlBradenor.instance.mode = CameraControlBradenor.Modes.FOLLOW_TARGET;
        StartCoroutine(EndBlackout());
    }

    IEnumerator EndBlackout()
    {
        yield return new WaitForSeconds(.5f);
        // When this fade ends, OnFadeEnd runs the second fade-out step.
        EffectsManager.instance.FadeScreen(0f, 1f);
        AudioController.PlaySfx("respawn", PlayerControls.instance.transform.position);
        yield return new WaitForSeconds(1.3f);

        string[] randomDialogue = LoadInteractionsXML.instance.GetTranslatedFeedback(postDeathId).Split('|');
        // int Random.Range excludes the upper bound, so any index is valid; "a|b|c" gives an index
        // from 0 to 2.
        DialogueSystem.instance.SayFeedback(randomDialogue[UnityEngine.Random.Range(0, randomDialogue.Length)]);
        GameManager.instance.SetState(GameManager.States.Dialogue);

    }

    private void ListenToFadeOutFirst()
    {
        ShowDeathTile();
        animationDeathUI.enabled = true;
        animationDeathUI.Play("death", -1, 0f);
    }

    public void ListenToFadeOutSecond()
    {
        GameEvents.TriggerPositiveStatAlert(1);
        GameEvents.TriggerPositiveStatAlert(2);
        GameEvents.TriggerPlace(SaveSpot.currentSaveSpot.GetAssociatedPlace(), true);
        EffectsManager.instance.FadeUI(true);
        GameEvents.CallManagingColliders();
        GameManager.instance.SetState(GameManager.States.Playing);
    }

    public void SetDeathCause(DeathType dt)
    {
        deathCause = dt;
    }

    private void OnFadeEnd(int alpha)
    {
        // Fade ends with any alpha other than 0 or 1 are ignored. A first-stage flag is checked
        // before the second-stage one.
        if(alpha == 1)
        {
            if (listenToFadeInFirst)
            {
                listenToFadeInFirst = false;
                ListenToFadeInFirst();
            }
            else if (listenToFadeInSecond)
            {
                listenToFadeInSecond = false;
                ListenToFadeInSecond();
            }
        }
        else if (alpha == 0)
        {
            if (listenToFadeOutFirst)
            {
                listenToFadeOutFirst = false;
                ListenToFadeOutFirst();
            }
            else if (listenToFadeOutSecond)
            {
                listenToFadeOutSecond = false;
                ListenToFadeOutSecond();
            }
        }
    }

    private void OnEnable()
    {
        GameEvents.OnFadeEnded += OnFadeEnd;
    }

    private void OnDisable()
    {
        GameEvents.OnFadeEnded -= OnFadeEnd;
    }

	void disableAnimator () {
        // Rebind resets the animator's bound state before it is disabled, so the next Play starts
        // clean.
        animationDeathUI.Rebind();
		animationDeathUI.enabled = false;
    }
}
