/*
 * Drives one on-screen dialogue panel: it shows the speaker's name and face and hands the phrase
 * to the AutoTypeCustom component on the same object, which types it out. DialogueSystem holds two
 * of these, one for conversations and one for feedback lines, and switches their next and skip
 * buttons on and off. Closing the panel clears its title, stops the typing and deactivates the
 * object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DialogueBox : MonoBehaviour
{
    public Text title;
    [SerializeField] private GameObject m_nextButton;
    [SerializeField] private GameObject m_skipAllButton;
    public Image npcFace;
    private string playerName = "Cícera";
    private string npcName;
    /// <summary>
    /// Looked up in Init. ShowMessage, SayFeedback and ExitDialogue use it directly, so Init must
    /// run first.
    /// </summary>
    private AutoTypeCustom autoType;

    public float jumpSpeed = 120f;

    void Start()
    {
        Init();
    }

    void Awake()
    {
        Init();
    }

    void Init()
    {
        autoType = GetComponent<AutoTypeCustom>();
    }

    public void ActivateSkip(bool activate)
    {
        if (activate)
        {
            m_skipAllButton.SetActive(true);            
        }
        else
        {
            m_skipAllButton.SetActive(false);
        }
    }

    public void SetNpcName(string npc)
    {
        npcName = npc;
    }

    /// <summary>
    /// The GameManager check only logs; the button is toggled either way.
    /// </summary>
    public void ShowNextButton(bool show)
    {
        if (GameManager.instance == null)
        {
            Debug.Log("Game manager null");
        }
        
        m_nextButton.SetActive(show);
    }

    public void ShowMessage(DialogueSystem.Message message, bool showNextButton)
    {
        UpdateTitle (message.character, message.face);
        autoType.ShowMessage(message.phrase);
    }

    /// <summary>
    /// DialogueSystem calls this when the action key is pressed while a phrase is still typing.
    /// </summary>
    public void SetMessageSpeed()
    {
        if(autoType == null)
        {
            Init();
        }
        autoType.SetSpeed(jumpSpeed);
    }

    public void SayFeedback(DialogueSystem.Message message)
    {
        autoType.ShowMessage(message.phrase);
    }

    public void ExitDialogue()
    {
        //clear dialogue
        if (title)
        {
            title.text = string.Empty;
        }
      
        autoType.Stop();

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Any character code other than CHARACTER_NPC shows playerName. The NPC title stays null until
    /// SetNpcName is called.
    /// </summary>
    void UpdateTitle(string character, Sprite face)
    {
        if (character == DialogueSystem.CHARACTER_NPC)
            title.text = npcName;
        else
            title.text = playerName;

        npcFace.sprite = face;
    }
}
