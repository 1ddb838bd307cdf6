/*
 * Replaces tags of the form <name=N> inside a UI Text with runs of spaces and places a button
 * image over each gap. Insert runs the steps in order: ProcessTags strips each tag, records where
 * it was and which image N selects, and pads the text with the spacing the buttons data gives for
 * that image. All button images are then hidden, the screen size is read, and each recorded tag
 * gets its image placed from the text generator's character vertices. Update repeats only the
 * placement when the screen size changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InsertImageInText : MonoBehaviour
{

    /// <summary>
    /// imageIndex is the number after '=' in a tag and picks the button image, spacing and offset;
    /// characterIndex is the tag's start position plus two and locates the character the image is
    /// centred on.
    /// </summary>
    public struct Tag
    {
        public int imageIndex;
        public int characterIndex;
    }

    [SerializeField] private Text textToInsert = null;
    [SerializeField] private Canvas canvas = null;
    [SerializeField] private RectTransform rct = null;//the rect of the text that holds our image
    [SerializeField] private RectTransform[] xBoxButtons = null;//set of images we will be inserting into the text component
    [SerializeField] private RectTransform[] ps4Buttons = null;
    [SerializeField] private RectTransform[] keyboardButtons = null;
    [SerializeField] private ScreenSize screenSize = null;
    [SerializeField] private ButtonsXMLData buttonsData = null;

    /// <summary>
    /// Rebuilt from scratch on each ProcessTags call, so Insert replaces any earlier tags.
    /// </summary>
    List<Tag> imagesTags = new List<Tag>();
    private void Update()
    {
        if (screenSize.HasScreenSizeChanged() && imagesTags.Count > 0)
        {
            PositionImages();
        }
    }

    private void PositionImages()
    {
        for (int i = 0; i < imagesTags.Count; i++)
        {
            PositionImage(imagesTags[i].characterIndex, imagesTags[i].imageIndex);
        }
    }

    private void ProcessTags()
    {
        bool readingTag = false;
        imagesTags = new List<Tag>();
        string currentTag = string.Empty;
        int currentTagIndex = 0;
        // length is refreshed after each replacement because the text shrinks or grows as tags are
        // swapped for spaces.
        for (int i = 0, length = textToInsert.text.Length; i < length; i++)
        {
            if(textToInsert.text[i] == '>')
            {
                //Finishing tag state
                readingTag = false;

                ProcessTag(currentTag, currentTagIndex);

                //Space rule for input button tag
                string blankSpaceReplace = string.Empty;
                int number_of_spaces = GetTagSpaces(imagesTags[imagesTags.Count - 1].imageIndex);
                for (int k = 0; k < number_of_spaces; k++)
                {
                    blankSpaceReplace += " ";
                }
                //Remove the whole tag length, plus the two '<' and '>'
                string newText = textToInsert.text.Remove(currentTagIndex, currentTag.Length + 2);
                textToInsert.text = newText;
                newText = textToInsert.text.Insert(currentTagIndex, blankSpaceReplace);
                textToInsert.text = newText;
                length = textToInsert.text.Length;

                currentTag = string.Empty;
                // Scanning resumes at the tag's old start within this same pass, so if no spaces
                // were inserted and another '<' now sits there, the check below still opens that
                // next tag.
                i = currentTagIndex;
            }
            if(readingTag)
            {
                //Record tag text
                currentTag += textToInsert.text[i];
            }
            // This check comes after the recording step, so the '<' itself never becomes part of
            // currentTag.
            if (textToInsert.text[i] == '<')
            {
                //Start new tag
                currentTagIndex = i;
                readingTag = true;
            }
        }
    }

    private int GetTagSpaces(int imageIndex)
    {
        if (InputController.HasJoystick())
        {
            return buttonsData.GetButtonSpace(InputController.GetControllerType(), imageIndex);
        }
        else
        {
            // Without a joystick, the fixed type 2 is passed to the buttons data; GetButtonOffset
            // below does the same.
            return buttonsData.GetButtonSpace(2, imageIndex);
        }
    }

    private Vector2 GetButtonOffset(int imageIndex)
    {
        if(InputController.HasJoystick())
            return buttonsData.GetButtonOffset(InputController.GetControllerType(), imageIndex);

        else
            return buttonsData.GetButtonOffset(2, imageIndex);
    }

    //Create a tag with two indexes, last character index and the imageindex in the button
    private void ProcessTag(string tagString, int tagIndex)
    {
        Tag tag = new Tag();
        // The text after the first '=' must parse as an integer; a tag with no '=' or with
        // non-numeric text throws here.
        string[] tagSplited = tagString.Split(new char[] { '=' });//used to split imageIndex from string
        tag.imageIndex = int.Parse(tagSplited[1]);
        tag.characterIndex = tagIndex + 2;
        imagesTags.Add(tag);
    }

    public void Insert()
    {
        ProcessTags();

        // Every image is hidden before placement, so buttons the new text does not use stay off,
        // and a tag that falls outside the text leaves its image hidden.
        HideAllButtons();

        screenSize.GetScreenSize();
        PositionImages();
    }

    public void HideAllButtons()
    {
        for(int i = 0; i < xBoxButtons.Length; i++)
        {
            xBoxButtons[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < ps4Buttons.Length; i++)
        {
            ps4Buttons[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < keyboardButtons.Length; i++)
        {
            keyboardButtons[i].gameObject.SetActive(false);
        }
    }

    private void PositionImage(int imageIndex, int vectorIndex)
    {
        string text = textToInsert.text;
        // Forcing the layout and canvas update makes the cached generator reflect the rewritten
        // text before its vertices are read.
        textToInsert.rectTransform.ForceUpdateRectTransforms();
        Canvas.ForceUpdateCanvases();


        TextGenerator generator = textToInsert.cachedTextGenerator;

        int numberSubstrings = text.Substring(0, imageIndex).Split(new char[] { '\n' }).Length - 1;
        // Each character has four vertices, and each newline before the position adds another
        // four. Example: characterIndex 8 with no newlines gives 8*4 - 4 = 28, which means
        // vertices 28 to 31, the quad of the character at position 7.
        int realCharactersIndex = imageIndex * 4 + numberSubstrings * 4 - 4;

        if (realCharactersIndex < generator.vertexCount)//if index exists calculate average position
        {
            //calculate the average of the 4 vertices positions, which will be the center of our character
            Vector3 averagePosition = (generator.verts[realCharactersIndex].position + generator.verts[realCharactersIndex + 1].position + generator.verts[realCharactersIndex + 2].position + generator.verts[realCharactersIndex + 3].position)
                                      / 4;

            Vector2 buttonOffset = GetButtonOffset(vectorIndex);

            Vector2 offset = buttonOffset;
            
            // Generator positions are divided by the canvas scale factor before being used as an
            // anchored position. The offsets are truncated toward zero, so 3.7 adds 3 and -3.7
            // adds -3.
            averagePosition /= canvas.scaleFactor;
            averagePosition.x += (int)offset.x;
            averagePosition.y += (int)offset.y;

            RectTransform buttonRect = GetButtonRect(vectorIndex);
            // Reparenting under the text makes anchoredPosition relative to the text's rectangle.
            buttonRect.transform.SetParent(textToInsert.transform);

            buttonRect.anchoredPosition = averagePosition;
            buttonRect.gameObject.SetActive(true);
        }
        else
        {
            Debug.LogError("Out of text bound");
        }
    }

    private RectTransform GetButtonRect(int index)
    {
        if (InputController.HasJoystick())
        {
            // An inputController value of 0 selects the Xbox images; any other value selects the
            // PS4 images.
            if (InputController.inputController == 0)
                return xBoxButtons[index];

            else
                return ps4Buttons[index];
        }
        else
            return keyboardButtons[index];
    }
}
