/*
 * Singleton on-screen log: the static Log calls prepend numbered, colour-tagged lines to a UI
 * Text, and a toggle button shows or hides the box by setting its X scale. Once the count reaches
 * MAX_LINES, the text is wiped and a yellow warning starts the list again.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugConsole : MonoBehaviour
{
    public static DebugConsole instance;

    public Text textContainer;
    public RectTransform textBox;
    public Text showText;
    private bool visible;

    private int count;
    private const int MAX_LINES = 30;

    public enum Colors
    {
        Red,
        Yellow,
        Green,
        White,
        Cyan,
        Magenta,
        Orange
    }

    /// <summary>
    /// Hex RGBA strings indexed by the Colors value, so their order must match the enum.
    /// </summary>
    private string[] colors =
    {
        "ff0000ff",
        "ffff00ff",
        "00ff00ff",
        "ffffffff",
        "00ffffff",
        "ff00ffff",
        "ffa500ff"
    };

    private void Awake()
    {
        //Singleton
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }

        textContainer.text = string.Empty;
        // Starts hidden: a zero X scale collapses the box without deactivating it.
        textBox.localScale = new Vector3(0, textBox.localScale.y, textBox.localScale.z);
    }

    public static void Log(string message)
    {
        if(instance != null)
        {
            instance.DisplayMessage(message, Colors.White);
        }
    }

    public static void Log(string message, Colors color)
    {
        if (instance != null)
        {
            instance.DisplayMessage(message, color);
        }
    }

    private void DisplayMessage(string message, Colors color)
    {
        count++;
        if(count >= MAX_LINES)
        {
            Clear();
            DisplayMessage("[Warning!] Cleaning console.", Colors.Yellow);
        }

        string oldMessages = textContainer.text;
        // The newest line goes on top, so the text reads from newest to oldest.
        textContainer.text = "<b>" + count + "</b>" + " <color=#" + colors[(int)color] + ">" + message + "</color>" + "\n" + oldMessages;
        
    }

    public void Clear()
    {
        count = 0;
        textContainer.text = string.Empty;
    }

    public void ShowButton()
    {
        if (visible)
        {
            textBox.localScale = new Vector3(0, textBox.localScale.y, textBox.localScale.z);
            showText.text = "Show";
            visible = false;
        }
        else
        {
            textBox.localScale = new Vector3(1, textBox.localScale.y, textBox.localScale.z);
            showText.text = "Hide";
            visible = true;
        }
    }
}
