/*
 * Shows a floating thought bubble that follows the player on screen. Each LateUpdate turns the
 * player's world position into an anchored canvas position. ThinkLoud sets the text, widens the
 * box to fit it, and fades the canvas group in. When the fade completes, ExitDialogue starts a
 * word-count timer in Update; when the timer runs out, the box fades out, raises the dialogue-exit
 * event and deactivates itself. A change to any state other than Playing hides it early.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ThoughtsBox : MonoBehaviour
{
	[SerializeField] private float m_paddingX;
	[SerializeField] private Text m_text;
	[SerializeField] private CanvasGroup m_canvasGroup;
	[SerializeField] private float m_speedToShow = 1;
	[SerializeField] private int m_wordPerMinute = 200;

	private bool m_waitingToHide;
	private float m_timeToHide;
	private float m_timePassed;

	[SerializeField] private float yOffset = 2;
	[SerializeField] private float xOffset = 100;

	[SerializeField] private Transform m_playerTransform;
	[SerializeField] private RectTransform m_Rect;
	[SerializeField] private RectTransform m_CanvasRect;
	[SerializeField]private Camera m_camera;

	void Update ()
	{
		if (m_waitingToHide)
		{
			IncreaseTime();
		}	
	}

	private void LateUpdate ()
	{
		CalculateUIPosition();
	}

	private void CalculateUIPosition ()
	{
		Vector2 inViewportPosition = m_camera.WorldToViewportPoint(m_playerTransform.position);
 
 		// Viewport 0..1 is scaled by the canvas size and shifted by half of it, giving centred
 		// coordinates. Viewport x 0.5 on an 800-wide canvas gives 0, plus xOffset 100, so 100.
 		Vector2 canvasPosition = new Vector2(inViewportPosition.x * m_CanvasRect.sizeDelta.x - m_CanvasRect.sizeDelta.x * 0.5f + xOffset,
                                            inViewportPosition.y * m_CanvasRect.sizeDelta.y - m_CanvasRect.sizeDelta.y * 0.5f + yOffset);
        //now you can set the position of the ui element
        m_Rect.anchoredPosition = canvasPosition;
	}

	private void IncreaseTime ()
	{
		m_timePassed+= Time.deltaTime;

		if(m_timePassed >= m_timeToHide)
		{
			m_waitingToHide = false;
			m_timePassed = 0;
			Hide();
		}
	}
	
	public void ThinkLoud(string message)
	{
		m_waitingToHide = false;
		m_timePassed = 0;
		// Killing the running tween lets a new thought interrupt a fade-out before its EndHiding
		// callback runs.
		m_canvasGroup.DOKill();
		m_text.text = message;
		m_Rect.sizeDelta = new Vector2(m_text.preferredWidth + m_paddingX, m_Rect.sizeDelta.y);

		m_canvasGroup.DOFade(1, m_speedToShow).OnComplete(ExitDialogue);

	}

	public void ThinkLoud(DialogueSystem.Message message)
	{
		m_waitingToHide = false;
		m_timePassed = 0;
		m_canvasGroup.DOKill();
		m_text.text = message.phrase;
		m_Rect.sizeDelta = new Vector2(m_text.preferredWidth + m_paddingX, m_Rect.sizeDelta.y);

		m_canvasGroup.DOFade(1, m_speedToShow).OnComplete(ExitDialogue);
	}

	public void ExitDialogue ()
	{
		CalculateTimeToHide();
		m_waitingToHide = true;
	}

	private void CalculateTimeToHide ()
	{
		int totalWords = m_text.text.Split(' ').Length;

		// At 200 words per minute each word takes 0.3 s, so a 10-word thought stays 3 s.
		m_timeToHide = (60f / m_wordPerMinute) * totalWords;
	}

	private void EndHiding()
	{
		GameEvents.ExitDialogue();

		gameObject.SetActive(false);
	}

	/// <summary>
	/// Subscribed in OnEnable; any state other than Playing starts the fade-out at once.
	/// </summary>
	void HideThought(GameManager.States state)
	{
		if (state != GameManager.States.Playing)
			Hide();
	}

	private void Hide()
	{
		m_canvasGroup.DOKill();
		m_canvasGroup.DOFade(0, m_speedToShow).OnComplete(EndHiding);
	}

	void OnEnable()
	{
		GameEvents.OnStateChanged += HideThought;
	}

	void OnDisable()
	{
		GameEvents.OnStateChanged -= HideThought;
	}
}
