/*
 * Runs cutscenes built from Cutscene child objects, each a series of scenes shown behind a fading
 * veil. StartCutscene picks a cutscene by language, switches the game to the Cutscene state and
 * fades the veil in, and ShowCutscene then shows scene 0 and turns off the main camera. Update
 * shows the skip buttons after a minimum time. Once EnableNext has run, Update steps to the next
 * scene, or hides the last one, on E or joystick button 4. GameEvents.OnEndHidingCutsceneImage
 * then drives FadeOut, which restores the camera, theme and previous game state and raises
 * GameEvents.EndCutscene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cinemachine;
using DG.Tweening;

public class NewCutscenesManager : MonoBehaviour
{
	[SerializeField]
	private Camera m_mainCamera;

	[SerializeField]
	private Image m_fadeImage;
	[SerializeField]
	private Image finalFadeImage;
	[SerializeField]
	private CanvasGroup m_fadeCanvasGroup;

	[SerializeField]
	private Transform m_cutscenesParent;
	/// <summary>
	/// Filled in Awake from the children of m_cutscenesParent in hierarchy order, replacing any
	/// serialized list and skipping children without a Cutscene; every index below is a position in
	/// that order.
	/// </summary>
	[SerializeField]
	private List<Cutscene> m_cutscenes;

	[SerializeField]
	private RectTransform m_buttons;

	[SerializeField]
	private float m_minTimeShowButtons = 3f;

	private bool m_enableNext;
	private int m_currentCutscene;
	private int m_currentCutsceneImage;
	private float m_countTime;
	private bool m_showingCutscene;
	/// <summary>
	/// Game state restored by SetPlayingState when the fade-out finishes.
	/// </summary>
	private GameManager.States m_previousState;
	/// <summary>
	/// Set by CallFinalCutscene and not reset in this class.
	/// </summary>
	public static bool isFinalCutscene;
	
	private void Awake()
	{
		m_cutscenes = new List<Cutscene>();
		foreach (Transform child in m_cutscenesParent.transform)
		{
			Cutscene css = child.GetComponent<Cutscene>();
			if (css != null)
			{
				m_cutscenes.Add(css);
			}
		}
	}

	private void Start()
	{
		if (SaveLoadManager.IsCurrentGameNew())
		{
			StartCutscene(0);
		}
		else
		{
			m_previousState = GameManager.States.Playing;
			m_fadeCanvasGroup.DOFade(0f, 0.5f).OnComplete(() => { m_fadeImage.enabled = false; GameManager.instance.SetState(m_previousState); });
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (m_showingCutscene)
		{
			// Buttons appear only after m_minTimeShowButtons seconds on the current scene; each
			// scene advance resets the counter and hides the buttons again.
			if (m_countTime < m_minTimeShowButtons)
			{
				m_countTime += Time.deltaTime;
			}
			else if (!m_buttons.gameObject.activeSelf)
			{
				m_cutscenes[m_currentCutscene].SetButtonAsChild(m_buttons.transform);
				m_buttons.anchoredPosition = new Vector2(m_buttons.anchoredPosition.x, 323f);
				m_buttons.gameObject.SetActive(true);
			}
		}

		if (m_enableNext)
		{
			bool joystick = InputController.HasJoystick();
			if ((joystick && InputController.GetKeyDown(4)) || Input.GetKeyDown(KeyCode.E))
			{
				// Advancing needs EnableNext to have run for the current scene, and clearing
				// m_enableNext makes one press move exactly one scene.
				if (m_cutscenes[m_currentCutscene].HasNextScene(m_currentCutsceneImage))
				{
					m_enableNext = false;
					m_countTime = 0f;
					m_buttons.gameObject.SetActive(false);
					m_currentCutsceneImage++;
					m_cutscenes[m_currentCutscene].ShowScene(m_currentCutsceneImage);
				}
				else
				{
					EndCutscene();
				}
			}
		}
	}

	public void CallFinalCutscene()
	{
		isFinalCutscene = true;
		StartCutscene(2);
	}

	/// <summary>
	/// index counts within one language, three cutscenes per language, so with language 2 index 1
	/// becomes 4. setPlayingState makes the state restored at the end Playing instead of the
	/// cutscene's own end state.
	/// </summary>
	public void StartCutscene( int index, bool setPlayingState = false )
	{
		index = ((TranslationManager.language - 1) * 3) + index; // cutscene_index, during english call cutscene_index for portuguese
		finalFadeImage.color = new Color(0f, 0f, 0f, 0f);
		if (index < m_cutscenes.Count)
		{
			// HasNextScene(-1) checks that scene 0 exists before anything changes.
			if (m_cutscenes[index].HasNextScene(-1))
			{
				
				m_previousState = setPlayingState ? GameManager.States.Playing : m_cutscenes[index].GetEndState();
				GameManager.instance.SetState(GameManager.States.Cutscene);
				m_currentCutsceneImage = 0;
				m_currentCutscene = index;
				m_fadeImage.enabled = true;
				m_fadeCanvasGroup.DOFade(1f, 0.5f).OnComplete(ShowCutscene);
				AudioClip theme = m_cutscenes[m_currentCutscene].GetCutsceneTheme();
				if (null != theme)
				{
					SoundManager.instance.PlayChoosenTheme(theme);
				}
			}
			else
			{
				print("[NewCutscenesManager]: Cutscene " + index + " images not set.");
			}
		}
		else
		{
			print("[NewCutscenesManager]: Cutscene " + index + " not found.");
		}
	}

	private void ShowCutscene()
	{
		m_cutscenes[m_currentCutscene].ShowScene(m_currentCutsceneImage);
		m_countTime = 0f;
		m_showingCutscene = true;
		m_mainCamera.enabled = false;
	}

	private void EndCutscene()
	{
		m_enableNext = false;
		m_showingCutscene = false;
		m_buttons.gameObject.SetActive(false);
		m_cutscenes[m_currentCutscene].HideCurrent();
	}

	private void EnableNext()
	{
		m_enableNext = true;
	}

	/// <summary>
	/// Cutscenes 1, 4 and 7, the second of each language's three, first hand the camera to
	/// CinemachineController with FadeOutTiao as the callback. That path always continues with
	/// isEndGame false.
	/// </summary>
	private void FadeOut( bool isEndGame )
	{
        m_mainCamera.enabled = true;
        //(This is necessary, because when a cutscene editor calls a fadeOut, we are dirty approaching the veil.)
        if (m_currentCutscene == 1 || m_currentCutscene == 4 || m_currentCutscene == 7)
        {
			CinemachineController cc = FindObjectOfType<CinemachineController>();
			cc.CallCinemachine(0,() => FadeOutTiao(), true);
			
		} else
        {
			FadeOutMethod(isEndGame);
		}

		
	}
	private void DelayedEnableVeil()
    {
		GameEvents.EnableVeil();
	}

	private void FadeOutTiao()
    {
		GameEvents.EnableVeil();
		FadeOutMethod(false);
		
	}
	/// <summary>
	/// With isEndGame the veil stays up and the game state is not restored; only the dialogue
	/// object is activated and EndCutscene raised. Otherwise the default theme returns if this
	/// cutscene had switched to its own, the before-fade script runs, and FadeAll starts 0.25 s
	/// later.
	/// </summary>
	private void FadeOutMethod(bool isEndGame)
    {
		if (isEndGame)
			{
				GameObject dialogue = m_cutscenes[m_currentCutscene].GetDialogueGameObject();
				if (dialogue != null)
				{
					dialogue.SetActive(true);
				}

				GameEvents.EndCutscene();
			}
			else
			{
				AudioClip theme = m_cutscenes[m_currentCutscene].GetCutsceneTheme();
				if (null != theme)
				{
					SoundManager.instance.PlayDefaultTheme();
				}
				string nameScript = m_cutscenes[m_currentCutscene].GetScriptNameBeforeFadeOut();
				if (nameScript != string.Empty)
				{
					LoadScriptXML.instance.DoActions(nameScript);
				}
				print("Current Cutscene: " + m_currentCutscene);
				
				// Invoke finds FadeAll by its name string, so renaming that method silently stops
				// the fade.
				Invoke("FadeAll", 0.25f);
			}
	}
	private void FadeAll()
    {
		m_fadeCanvasGroup.DOFade(0f, 0.75f).OnComplete(SetPlayingState);
	}
	/// <summary>
	/// Last step of a normal fade-out: hides the veil image, restores m_previousState, activates
	/// the cutscene's dialogue object if it has one, and raises GameEvents.EndCutscene.
	/// </summary>
	private void SetPlayingState()
	{
		m_fadeImage.enabled = false;
		GameManager.instance.SetState(m_previousState);

		GameObject dialogue = m_cutscenes[m_currentCutscene].GetDialogueGameObject();
		if (dialogue != null)
		{
			dialogue.SetActive(true);
		}
		print("End of cutscene");
		GameEvents.EndCutscene();
	}

	private void OnEnable()
	{
		GameEvents.OnEndShowingCutsceneImage += EnableNext;
		GameEvents.OnEndHidingCutsceneImage += FadeOut;
		// StartCutscene takes an int and a bool, the signature OnCallCutscene must carry.
		GameEvents.OnCallCutscene += StartCutscene;
	}

	private void OnDisable()
	{
		GameEvents.OnEndShowingCutsceneImage -= EnableNext;
		GameEvents.OnEndHidingCutsceneImage -= FadeOut;
		GameEvents.OnCallCutscene -= StartCutscene;
	}
}
