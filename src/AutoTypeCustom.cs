/*
 * Types a message into a UI Text a few characters per fixed step, hiding tag markup as it goes.
 * ShowMessage loads the text and starts typing. FixedUpdate turns elapsed time into a character
 * budget and calls TypeText, which passes each character through ProcessCharacter. Colour-style
 * rich tags are written with their close tag already appended, so a partly typed phrase still
 * renders correctly. charPerSec tags only change the typing speed and never reach the screen.
 * GameEvents.EndPhrase(true) is raised when the last character is written or when a jump shows the
 * whole message.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoTypeCustom : MonoBehaviour {


    private string message = "";
    public Text textContainer;
    private bool typing = false;
    private char[] messageArray;
    private int currentIndex = 0;
    private bool processingTag = false;
    private bool openedTag = false;
    private bool waitingCloseTag = false;
    private bool waitingCloseNotRichTag = false;
    /// <summary>
    /// Tag characters consumed in the current step. TypeText adds this to its limit, so markup does
    /// not use up the visible-character budget.
    /// </summary>
    private int tagCharacteresAmount = 0;
    //current chararacters per sec
    public float charPerSecond = 80f;
    /// <summary>
    /// Seconds per character, set by SetSpeed as 1 / characters per second. For example, 80 gives
    /// 0.0125.
    /// </summary>
    public float speed = 0;
    private float speedCounter = 0;
    string currentOpenTag = "";
    string currentCloseTag = "";
    //save text before the tag phrase start
    string textBeforeTaggedPhrase = "";
    string taggedPhrase = "";
    //temporaly texts for control to avoid interfere on msg text while jump phrase
    string currentNotRichTag = "";
    /// <summary>
    /// Visible characters TypeText may write in one call.
    /// </summary>
    int charsAtOnce = 1;
    /// <summary>
    /// While set, the next FixedUpdate writes the whole message at once instead of typing it.
    /// </summary>
    bool jumpingPhrase = false;
    string result = "";
    string charResult = "";

    //TYPES OF RICHTEXT TAG CURRENTLY CONTROLLED
    /* < color =#830000FF > phrase here < /color > */
    /* < charPerSec = 80 > phrase here < /charPerSec > */

    public void Stop()
    {
        textContainer.text = "";
        typing = false;
    }

    private void FixedUpdate()
    {
        if (typing)
        {
            if (jumpingPhrase) {
                textContainer.text = message;
                ResetValues();
                GameEvents.EndPhrase(true);
            }
            else
            {
                speedCounter += Time.fixedDeltaTime;
                // When a fixed step is longer than one character's time, several characters are
                // written per step and the remainder is kept. Example: a 0.02 s step at 80 cps
                // (0.0125 s) gives 1 char with 0.0075 s kept. The next step brings the total to
                // 0.0275 s, which gives 2 chars with 0.0025 s kept.
                if (Time.fixedDeltaTime > speed)
                {
                    charsAtOnce = (int)(speedCounter / speed);
                    speedCounter = speedCounter % speed;
                    TypeText();
                }
                else
                {
                    //Usually basic
                    charsAtOnce = 1;
                    if (speedCounter >= speed)
                    {
                        TypeText();
                        // The counter is zeroed rather than reduced, so any time past one
                        // character is dropped.
                        speedCounter = 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Leaves jumpingPhrase set and typing off. ShowMessage clears both before the next message
    /// starts.
    /// </summary>
    void ResetValues() {

        speedCounter = 0;
        jumpingPhrase = true;
        typing = false;
        currentCloseTag = "";
        currentOpenTag = "";
        textBeforeTaggedPhrase = "";
        taggedPhrase = "";
        currentNotRichTag = "";
        tagCharacteresAmount = 0;
        processingTag = false;
        openedTag = false;
        waitingCloseTag = false;
        waitingCloseNotRichTag = false;
    }

    /// <summary>
    /// Starts from an empty Text at the default speed. The SetSpeed call also undoes any earlier
    /// charPerSec change.
    /// </summary>
    public void ShowMessage(string text)
    {
        message = text;

        messageArray = message.ToCharArray();

        textContainer.text = "";
        currentIndex = 0;
        SetSpeed(charPerSecond);

        typing = true;
        jumpingPhrase = false;
    }

    string[] tagType;
    string closedTag;

    /// <summary>
    /// Writes at most charsAtOnce visible characters from currentIndex on. Tag characters extend
    /// the limit because tagCharacteresAmount grows while they are read. Trace for
    /// "&lt;b&gt;x&lt;/b&gt;" at one char per call: the first call consumes "&lt;b&gt;" and shows
    /// "&lt;b&gt;&lt;/b&gt;". The second call shows "&lt;b&gt;x&lt;/b&gt;". The third consumes the
    /// close tag and finishes.
    /// </summary>
    private void TypeText()
    {
        result = "";

        for (int i = currentIndex; i < messageArray.Length; i++)
        {
            if (i >= currentIndex + charsAtOnce + tagCharacteresAmount) {
                currentIndex = i;

                // Inside a rich tag, the whole Text is rebuilt from the saved prefix, the phrase
                // so far and the close tag, so the markup stays balanced.
                if (waitingCloseTag) {
                    taggedPhrase += result;
                    textContainer.text = textBeforeTaggedPhrase + taggedPhrase + currentCloseTag;
                    
                }
                else
                textContainer.text += result;
                tagCharacteresAmount = 0;
                return;
            }

            result += ProcessCharacter(messageArray[i], i, ref result);

            if (i == messageArray.Length - 1)
            {
                if (waitingCloseTag)
                {
                    taggedPhrase += result;
                    textContainer.text = textBeforeTaggedPhrase + taggedPhrase + currentCloseTag;
                }
                else
                textContainer.text += result;
            }
        }

        // Reached only when the loop runs past the last character, so the phrase is complete.
        typing = false;
        GameEvents.EndPhrase(true);
    }

    /// <summary>
    /// Splits the collected open tag on '='. "&lt;charPerSec=40&gt;" parses 40 and changes the
    /// speed, then returns false so the tag is never shown. Any other tag returns true and is
    /// handled as rich text.
    /// </summary>
    private bool ProcessOpenTag() {
        tagType = currentOpenTag.Split('=');
        if (tagType[0] == "<charPerSec")
        {
            if(!jumpingPhrase)
                SetSpeed(float.Parse(tagType[1].Split('>')[0]));
            currentNotRichTag = "</charPerSec>";
            return false;
        }
        return true;
    }
    /// <summary>
    /// Only the charPerSec close tag has an effect: speed goes back to charPerSecond.
    /// </summary>
    private void ProcessCloseTag() {
        if (currentNotRichTag == "</charPerSec>") {
            if (!jumpingPhrase)
                SetSpeed(charPerSecond);
            waitingCloseNotRichTag = false;
            currentNotRichTag = "";
        }
    }

    /// <summary>
    /// Passing jumpPhrase true makes the next FixedUpdate show the full message. A call without it
    /// cancels a pending jump.
    /// </summary>
    public void SetSpeed(float cPSec, bool jumpPhrase = false) {
        speed = 1 / cPSec;
        jumpingPhrase = jumpPhrase;
    }

    /// <summary>
    /// Returns the character to show, or an empty string for any character that belongs to a tag. A
    /// '&lt;' inside a rich-tagged phrase flushes processedChars into that phrase and ends it, so
    /// the tag that follows is read as its close tag. Open tags are collected only while no tag is
    /// pending.
    /// </summary>
    private string ProcessCharacter(char currentChar, int index, ref string processedChars)
    {
        charResult = currentChar.ToString();

        if (currentChar == '<')
        {
            processingTag = true;

            if (!waitingCloseTag) {
                if (!waitingCloseNotRichTag)
                {
                    openedTag = true;
                }
            }
            else
            {
                if (processedChars != "")
                {
                    taggedPhrase += processedChars;
                    textContainer.text = textBeforeTaggedPhrase + taggedPhrase + currentCloseTag;
                    processedChars = "";
                }
                taggedPhrase = "";
                waitingCloseTag = false;
            }
        }

        if (processingTag)
        {
            if(openedTag)
                currentOpenTag += currentChar;
            tagCharacteresAmount++;

            if (currentChar == '>')
            {
                processingTag = false;
                if (openedTag)
                {
                    openedTag = false;
                    charResult = "";
                    tagCharacteresAmount = 0;
                    bool isRichTag = ProcessOpenTag();

                    if (isRichTag)
                    {
                        // The close tag is read ahead in the message so it can be appended to the
                        // partly typed phrase.
                        currentCloseTag = GetCloseTag(index + 1);
                        waitingCloseTag = true;
                        // Prefix for later rebuilds: everything already shown plus the open tag
                        // itself.
                        textBeforeTaggedPhrase = textContainer.text + currentOpenTag;

                    }
                    else
                        waitingCloseNotRichTag = true;

                    currentOpenTag = "";
                }
                else
                {
                    ProcessCloseTag();
                    charResult = "";
                    currentCloseTag = "";
                    tagCharacteresAmount = 0;
                    textBeforeTaggedPhrase = "";
                }
            }
            else
                charResult = "";
        }
        return charResult;
    }
    /// <summary>
    /// Returns the first '&lt;'…'&gt;' sequence found from index onward. If no '&gt;' follows, it
    /// returns what was collected, which may be empty.
    /// </summary>
    private string GetCloseTag(int index) {
        closedTag = "";
        bool getNext = false;

        for (int i = index; i < messageArray.Length; i++)
        {
            if (messageArray[i] == '<')
                getNext = true;

            if (getNext)
            {
                closedTag += messageArray[i];
                if (messageArray[i] == '>')
                {
                    return closedTag;
                }
            }
        }
        return closedTag;
    }
}
