/*
 * Plays a slideshow cutscene on a full-screen UI image. StartCutscene loads the sprites and fades
 * a backdrop to black, and then each image fades in, may open a dialogue, and waits. An image with
 * a dialogue advances when GameEvents.OnExitDialogue reaches OnPassDialogue, and any other image
 * advances through PassScreen. Both fade the image out into CheckIfNext, which shows the next
 * sprite or fades the backdrop away into EndCutscene. The playing, ready and waitForDialogue flags
 * gate these entry points so each image advances once, and StartCutscene is refused while a
 * cutscene is playing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class CutscenesManager : MonoBehaviour
{
	/// <summary>
	/// Singleton set in Awake; a second instance destroys its own GameObject.
	/// </summary>
	public static CutscenesManager instance = null;

	const string IMAGES_PATH = "CutsceneImages/";

	public enum TransitionMode
	{
		Fade
	}

	/// <summary>
	/// Sprites still to show; index 0 is the one on screen and is removed in CheckIfNext.
	/// </summary>
	private List<Sprite> imageStock;
	/// <summary>
	/// Dialogue names consumed one per image in CallDialogue, so entry n belongs to image n. An
	/// empty entry means that image has no dialogue, and the list itself may be null.
	/// </summary>
	public List<string> dialogueStock;

	private GameManager.States stateAtEnd;

	/// <summary>
	/// ready turns true once the current image has finished fading in. waitForDialogue records
	/// whether that image opened a dialogue, which decides whether OnPassDialogue or PassScreen may
	/// advance it.
	/// </summary>
	private bool playing = false, ready = false, waitForDialogue = false, canSkip = true;

	public float fadeTime = 1.5f;

	private Image bg;

	public Image canvas, pressA;

	public CanvasGroup buttons;

	public AudioClip cutsceneTheme;

	private string endScriptBeforeHide, endScriptAfterHide;
	void Awake()
	{
		if(instance == null)
		{
			instance = this;
		} else
		{
			Destroy(gameObject);
		}
	}

	// Use this for initialization
	void Start ()
	{
		bg = GetComponent<Image>();
		bg.color = Color.clear;
		canvas.color = Color.clear;
		bg.enabled = false;
		canvas.enabled = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// imagesSource needs at least one name, since Play reads imageStock[0], and a name
	/// Resources.Load cannot find adds null. The dialogue list is kept by reference, not copied,
	/// and loses one entry per image shown.
	/// </summary>
	public void StartCutscene(List<string> imagesSource, List<string> dialoguesSources = null, bool instaBlack = false, GameManager.States endState = GameManager.States.Playing, AudioClip theme = null, string eScriptBeforeHide = "", string eScriptAfterHide = "", bool skippable = true)
	{
		if (playing)
		{
			Debug.Log("busy");
			return;
		}
		canSkip = skippable;
		if (null != theme)
		{
			SoundManager.instance.PlayChoosenTheme(theme);
		}
		EffectsManager.instance.FadeUI(false);
		stateAtEnd = endState;
		imageStock = new List<Sprite>();
		dialogueStock = new List<string>();
		endScriptBeforeHide = eScriptBeforeHide;
		endScriptAfterHide = eScriptAfterHide;
		dialogueStock = dialoguesSources;
		GameManager.instance.SetState( GameManager.States.Cutscene );
		GameEvents.HideCursor(true);
		for (int i = 0; i < imagesSource.Count; i++)
		{
			Sprite image = Resources.Load<Sprite>(IMAGES_PATH + imagesSource[i]);
			imageStock.Add(image);
		}
		playing = true;
		ready = false;
		canvas.color = Color.clear;
		bg.enabled = true;
		buttons.alpha = 1.0f;
		if(instaBlack)
		{
			bg.color = Color.black;
			Play();
		} else
		{
			bg.color = Color.clear;
			// SetTarget(bg) lets CheckIfNext and ForceSkip stop this fade with bg.DOKill.
			DOTween.To(() => bg.color, x => bg.color = x, Color.black, fadeTime).SetTarget(bg).OnComplete(Play);
		}
	}

	private void Play()
	{
		canvas.enabled = true;
		canvas.sprite = imageStock[0];
		DOTween.To(() => canvas.color, x => canvas.color = x, Color.white, fadeTime / 2f).OnComplete(CallDialogue);
	}

	private void Next()
	{
		canvas.sprite = imageStock[0];
		DOTween.To(() => canvas.color, x => canvas.color = x, Color.white, fadeTime / 2f).OnComplete(CallDialogue);
	}

	public void CheckIfNext()
	{
		imageStock.RemoveAt(0);
		if(imageStock.Count > 0)
		{
			Next();
		} else
		{
			if (stateAtEnd == GameManager.States.END_GAME)
			{
				SceneManager.LoadScene("Cinematic");
			}
			bg.DOKill(true);
			if(endScriptBeforeHide != string.Empty)
			{
				LoadScriptXML.instance.DoActions(endScriptBeforeHide);
			}
			// DOTween keeps one completion callback per tween, so EndCutscene, set last, replaces
			// Play and is what runs when the backdrop reaches clear.
			DOTween.To(() => bg.color, x => bg.color = x, Color.clear, fadeTime).OnComplete(Play).OnComplete(EndCutscene);
		}
	}

	/// <summary>
	/// Does nothing when the cutscene was started with skippable false. Emptying imageStock and
	/// fading backdrop, image and buttons together ends the cutscene through EndCutscene. playing
	/// stays true until then, so a new StartCutscene is still refused.
	/// </summary>
	public void ForceSkip()
	{
		if (!canSkip)
		{
			return;
		}
		imageStock = new List<Sprite>();
		bg.DOKill();
		if (endScriptBeforeHide != string.Empty)
		{
			LoadScriptXML.instance.DoActions(endScriptBeforeHide);
		}
		DOTween.To(() => bg.color, x => bg.color = x, Color.clear, fadeTime).OnComplete(Play).OnComplete(EndCutscene);
		DOTween.To(() => canvas.color, x => canvas.color = x, Color.clear, fadeTime / 2f);
		buttons.DOFade(0.0f, fadeTime / 2f);
	}

	public void EndCutscene()
	{
		bg.enabled = false;
		canvas.enabled = false;
		buttons.alpha = 0.0f;
		playing = false;
		waitForDialogue = false;
		ready = false;

		// For StartFirstDialogue the game state is not set and the cursor stays hidden; a scene
		// object named TriggerFirstDialogue is switched on instead.
		if (stateAtEnd == GameManager.States.StartFirstDialogue)
		{
			GameManager.instance.GetTransientObject("TriggerFirstDialogue").SetActive(true);
		} else
		{
			GameManager.instance.SetState(stateAtEnd);
			GameEvents.HideCursor(false);
		}
		GameEvents.EndCutscene();

		if (endScriptAfterHide != string.Empty)
		{
			LoadScriptXML.instance.DoActions(endScriptAfterHide);
		}
	}

	/// <summary>
	/// Runs after each image finishes fading in.
	/// </summary>
	private void CallDialogue()
	{
		ready = true;
		waitForDialogue = false;
		if(dialogueStock != null && dialogueStock.Count > 0)
		{
			string dialogue = dialogueStock[0];
			if (dialogue != string.Empty)
			{
				waitForDialogue = true;

				LoadDialoguesXML.instance.DoAction(dialogue, string.Empty);
			} else
			{
				buttons.DOFade(1.0f, fadeTime / 3f);
			}
			dialogueStock.RemoveAt(0);
		} else
		{
			buttons.DOFade(1.0f, fadeTime / 3f);
		}
		
	}

	private void OnEnable()
	{
		GameEvents.OnExitDialogue += OnPassDialogue;
	}

	private void OnDisable()
	{
		GameEvents.OnExitDialogue -= OnPassDialogue;
	}

	public void OnPassDialogue()
	{
		if (playing && waitForDialogue && ready)
		{
			waitForDialogue = false;
			ready = false;
			DOTween.To(() => canvas.color, x => canvas.color = x, Color.clear, fadeTime / 2f).OnComplete(CheckIfNext);
			GameManager.instance.SetState( GameManager.States.Cutscene );
		}
	}

	public void PassScreen()
	{
		if (playing && !waitForDialogue && ready)
		{
			ready = false;
			DOTween.To(() => canvas.color, x => canvas.color = x, Color.clear, fadeTime / 2f).OnComplete(CheckIfNext);
			buttons.DOFade(0.0f, fadeTime / 3f);
		}
	}
}
