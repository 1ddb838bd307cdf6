/*
 * Runs conversations and single feedback lines from XML dialogue nodes. StartDialogue reads the
 * node's attributes, switches to the Dialogue state, starts music, and then either shows a
 * vignette or fades the screen. Statements begin only when the vignette-ended event reaches
 * AfterVignette; on the fade path, CheckFadeStatus first applies player and camera placement and
 * shows the vignette itself. StartConversation parses each statement into a Message, and
 * PrintDialogue shows the first one. NextPhrase then advances on input once the phrase-ended event
 * enables it, and after the last statement it runs the node's actions, optionally behind another
 * fade.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class DialogueSystem : MonoBehaviour
{
    /// <summary>
    /// One parsed statement. Its animation queues are drained when it is shown, so its animation
    /// changes fire once.
    /// </summary>
    public struct Message
    {
        public string character;
        public Sprite face;
        public string phrase;
        public string cameraLookAt;
        public SoundManager.FxIndexes sfxIndex;
        public SoundManager.RandomFxIndexes sfxRandom;
        public bool sfxIsRandom;
        public Queue<string> setAnimationIDs;
        public Queue<int> animationValues;
        public string script;
        public string headFocus;
    }

    public static DialogueSystem instance = null;
    public GameObject dialogueBox;
    public GameObject feedbackBox;

    DialogueBox boxScript;
    DialogueBox feedbackBoxScript;

    [SerializeField] private ThoughtsBox thoughtBoxScript;
    [SerializeField] private GameObject thoughtBox;

    /// <summary>
    /// True while conversation statements are on screen; Update advances phrases only when this is
    /// set.
    /// </summary>
    bool dialoguing;

    public bool isPlaying = true;

    GameManager.States previousState = GameManager.States.Playing;

    string calledScriptAfterFeedback = string.Empty;

    XmlNode currentDialogue;
    Dictionary<int, List<string>> currentTexts;
    Sprite[] npcFaces;
    List<Message> conversation;
    int currentDialogueIndex = 0;
    string npcName;
    Dictionary<string, XmlNodeList> options;
    /// <summary>
    /// Set by the phrase-ended event through EnableNextMessage; it gates both advancing and
    /// skipping.
    /// </summary>
    bool nextMessageEnabled = false;
    public bool sayingFeedback = false;
    bool wasPlayingDialogueTheme = false;

    /// <summary>
    /// Set from the fadeOnStart and fadeOnEnd attributes. CheckFadeStatus uses them to tell which
    /// fade has just finished.
    /// </summary>
    private bool waitForFade = false;
    private bool waitForFadeAtEnd = false;
    [SerializeField] private float dialogueFadeSpeed = 1.5f;

    private bool setPlayerPos = false;
    private string playerPosRotToSet;
    private bool setCamera = false;
    private string[] cameraLookAtPoints;
    private Queue<string> onBeginDialogueScripts;
    private bool keepVignetAndHideUiAfterFirstDialogue = false;

    public Sprite[] ciceraFaces;

    /// <summary>
    /// Compared with each statement's "character" attribute string.
    /// </summary>
    public const string CHARACTER_NPC = "2";
    public const string CHARACTER_PLAYER = "1";

    private bool showSkipButton = false;

    [SerializeField] private DialogueLookTargets m_dialogueLookTargets;

    void Awake()
    {
        // The first instance becomes the shared instance, and later copies destroy their
        // GameObject.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        // Both objects must carry a DialogueBox. Update and the show and exit paths use these
        // cached references without null checks.
        boxScript = dialogueBox.GetComponent<DialogueBox>();
        feedbackBoxScript = feedbackBox.GetComponent<DialogueBox>();
    }

    void Update()
    {
        bool isJoystck = InputController.HasJoystick();

        // Input is read only in the Dialogue state.
        if (GameManager.instance.GetState() == GameManager.States.Dialogue)
        {
            // Skipping sets the index to the statement count, so NextPhrase's increment passes the
            // end and runs the ending path. With 5 statements, for example, the index becomes 5,
            // then 6, and 6 is at least 5. The return ends this frame's input handling even when
            // skipping is not yet allowed.
            if (!sayingFeedback && showSkipButton)
            {
                if ((isJoystck && InputController.GetKeyDown(InputController.Keys.BottomButton)) || Input.GetKeyDown(KeyCode.Escape))
                {
                    if (nextMessageEnabled)
                    {
                        SoundManager.instance.PlaySFX(SoundManager.FxIndexes.CLICK);
                        currentDialogueIndex = conversation.Count;
                        NextPhrase();
                    }

                    return;
                }
            }

            // While a phrase is still typing, the action key only speeds up the typer. Once it has
            // finished, the key advances the conversation or closes the feedback box.
            if (nextMessageEnabled)
            {
                if ((isJoystck && InputController.GetKeyDown(InputController.Keys.Action)) || (Input.GetKeyDown(KeyCode.E)) || (Input.GetMouseButtonDown(1)))
                {
                    if (dialoguing)
                    {
                        SoundManager.instance.PlaySFX(SoundManager.FxIndexes.CLICK);
                        // Cleared before advancing, so repeated presses are ignored until the next
                        // phrase finishes typing.
                        nextMessageEnabled = false;
                        NextPhrase();
                    }
                    else if (sayingFeedback)
                    {
                        SoundManager.instance.PlaySFX(SoundManager.FxIndexes.CLICK);
                        // Resets input for this frame so the closing press is not read again by
                        // other input code. ExitDialogue(false) keeps the music playing.
                        Input.ResetInputAxes();
                        ExitDialogue(false);
                    }
                }
            }
            else
            {
                if ((isJoystck && InputController.GetKeyDown(InputController.Keys.Action)) || (Input.GetKeyDown(KeyCode.E)))
                {
                    boxScript.SetMessageSpeed();
                }
            }
        }
    }

    /// <summary>
    /// Used by StartDialogue, SayFeedback and PlayDialogue to put GameManager into Dialogue, the
    /// state that Update checks before reading input.
    /// </summary>
    private void SetDialogueState(bool updatePreviousState = true)
    {
        GameManager.instance.SetState(GameManager.States.Dialogue);
    }

    /// <summary>
    /// Prepares a dialogue but shows no statement yet. texts maps a phrase id to one string per
    /// language, and faces is indexed by each NPC statement's face attribute.
    /// </summary>
    public void StartDialogue(XmlNode dialogue, Dictionary<int, List<string>> texts, string npc, Sprite[] faces, AudioClip clip, bool loopTheme, string customMusic = "")
    {
        GameEvents.MuteEmitters(true);
        GameEvents.BeginDialogue();
        InteractName.instance.Hide();

        npcName = npc;
        currentDialogue = dialogue;
        currentTexts = texts;
        npcFaces = faces;

        SetDialogueState();

        dialoguing = true;
        waitForFade = false;
        waitForFadeAtEnd = false;

        // These flags accept only the exact string "true"; any other value, such as "True", counts
        // as false. A missing attribute leaves the reset value of false.
        if (dialogue.Attributes["fadeOnStart"] != null)
        {
            waitForFade = dialogue.Attributes["fadeOnStart"].Value == "true" ? true : false;
        }

        if (dialogue.Attributes["fadeOnEnd"] != null)
        {
            waitForFadeAtEnd = dialogue.Attributes["fadeOnEnd"].Value == "true" ? true : false;
        }

        if (dialogue.Attributes["enableSkipAll"] != null)
        {
            showSkipButton = dialogue.Attributes["enableSkipAll"].Value == "true" ? true : false;
        }
        else
        {
            showSkipButton = false;
        }

        boxScript.ActivateSkip(showSkipButton);

        // The queue is rebuilt on every call, so scripts from an earlier dialogue do not carry
        // over. The value is a comma list; "a,b" queues two ids.
        onBeginDialogueScripts = new Queue<string>();
        if (dialogue.Attributes["onBeginDialogueScripts"] != null)
        {
            var scriptIds = dialogue.Attributes["onBeginDialogueScripts"].Value.Split(',');
            for (int i = 0; i < scriptIds.Length; i++)
            {
                onBeginDialogueScripts.Enqueue(scriptIds[i]);
            }
        }

        // Player placement and camera placement are applied only in CheckFadeStatus after a start
        // fade, so they take effect only with fadeOnStart. They stay pending until such a fade
        // runs.
        if (dialogue.Attributes["setPlayerPos"] != null && dialogue.Attributes["setPlayerPos"].Value != string.Empty)
        {
            setPlayerPos = true;
            playerPosRotToSet = dialogue.Attributes["setPlayerPos"].Value;
        }
        if (dialogue.Attributes["cameraSetPosAndLookAt"] != null)
        {
            setCamera = true;
            cameraLookAtPoints = dialogue.Attributes["cameraSetPosAndLookAt"].Value.Split(',');
        }

        // ExitDialogue and EndExitingDialogue undo the UI fade and the hidden equipment.
        EffectsManager.instance.FadeUI(false);
        PlayerControls.instance.SetEquipesVisiblity(false);

        // Both branches start the same music, "dialogo" unless customMusic is given. Without a
        // fade the vignette is shown at once; with a fade the screen fades to 1, and the flow
        // continues in CheckFadeStatus.
        if (!waitForFade)
        {
            AudioController.PlayTemporaryMusic(customMusic != string.Empty ? customMusic : "dialogo", 1);
            EffectsManager.instance.ShowVignette();
        }
        else
        {
            AudioController.PlayTemporaryMusic(customMusic != string.Empty ? customMusic : "dialogo", 1);
            EffectsManager.instance.FadeScreen(1, dialogueFadeSpeed);
        }
    }

    void BeginDialoguing(string customMusic = "")
    {
        if (currentDialogue == null)
        {
            print("[DialogueSystem.cs] Null dialogue. " + npcName);
            return;
        }

        // The type attribute must exist because its Value is read directly. Only "conversation"
        // starts statements.
        if (currentDialogue.Attributes["type"].Value == "conversation")
        {
            // On the fade path CheckFadeStatus has already drained this queue, so each script runs
            // once either way.
            if (onBeginDialogueScripts.Count > 0)
            {
                while (onBeginDialogueScripts.Count > 0)
                {
                    LoadScriptXML.instance.DoActions(onBeginDialogueScripts.Dequeue());
                }
            }
            StartConversation();
        }
    }

    /// <summary>
    /// Called by SayFeedback before a new line is shown.
    /// </summary>
    void StopThinking()
    {
        feedbackBox.SetActive(false);
        StopCoroutine("WaitToHideThought");
    }

    /// <summary>
    /// As a coroutine, this hides the feedback box two seconds after it starts.
    /// </summary>
    System.Collections.IEnumerator WaitToHideThought()
    {
        yield return new WaitForSeconds(2);
        feedbackBox.SetActive(false);
    }


    /// <summary>
    /// Talk to cicera. Use in actions
    /// </summary>
    /// <param name="phrase"></param>
    /// <param name="scriptId"></param>
    public void SayFeedback(string phrase, string scriptId = "", bool keepVignetAndHideUi = false)
    {
        SetDialogueState();

        // EndExitingDialogue runs this script id once the feedback box closes; an empty string
        // means no script.
        calledScriptAfterFeedback = scriptId;

        // When true, ExitDialogue leaves the UI faded and the vignette up, and EndExitingDialogue
        // skips restoring play once before clearing the flag.
        keepVignetAndHideUiAfterFirstDialogue = keepVignetAndHideUi;

        StopThinking();

        DialogueSystem.Message message = new DialogueSystem.Message();
        message.character = CHARACTER_PLAYER;
        message.phrase = phrase;

        feedbackBox.SetActive(true);
        feedbackBoxScript.SayFeedback(message);
        // Player and camera control stay off until EndExitingDialogue restores them.
        PlayerControls.instance.SetControlOnOff(false);
        CameraControlBradenor.instance.SetControlsOnOff(false);

        // This makes Update's action key close the box and routes EnableNextMessage to the
        // feedback box's button.
        sayingFeedback = true;
    }

    /// <summary>
    /// Shows a player thought in the ThoughtsBox without changing the game state or the controls.
    /// </summary>
    public void ThinkLoud(string phrase)
    {
        DialogueSystem.Message message = new DialogueSystem.Message();
        message.character = CHARACTER_PLAYER;
        message.phrase = phrase;

        thoughtBox.SetActive(true);
        thoughtBoxScript.ThinkLoud(message);
    }

    private void StartConversation()
    {
        EffectsManager.instance.ShowNotificationGroup(true);

        // Each "statements" child rebuilds the list, so if there are several, the last one wins.
        foreach (XmlNode node in currentDialogue)
        {
            if (node.Name == "statements")
            {
                XmlNodeList statementList = node.ChildNodes;

                conversation = new List<Message>();
                int count = 0;

                foreach (XmlNode statement in statementList)
                {
                    if (statement.NodeType == XmlNodeType.Comment)
                        continue;

                    count++;

                    // Each message gets fresh queues because PrintDialogue and NextPhrase empty
                    // them.
                    Message message = new Message()
                    {
                        setAnimationIDs = new Queue<string>(),
                        animationValues = new Queue<int>()
                    };
                    message.character = statement.Attributes["character"].Value;
                    message.sfxIndex = SoundManager.FxIndexes.NONE;

                    // The face attribute indexes npcFaces for CHARACTER_NPC and ciceraFaces
                    // otherwise. face="2" picks the third sprite, and a missing attribute picks
                    // index 0.
                    if (message.character == CHARACTER_NPC)
                    {
                        if (statement.Attributes["face"] != null)
                            message.face = npcFaces[int.Parse(statement.Attributes["face"].InnerText)];
                        else
                            message.face = npcFaces[0];
                    }
                    else
                    {
                        if (statement.Attributes["face"] != null)
                            message.face = ciceraFaces[int.Parse(statement.Attributes["face"].InnerText)];
                        else
                            message.face = ciceraFaces[0];
                    }

                    if (statement.Attributes["headFocus"] != null)
                    {
                        Debug.Log("head diff null!");
                        message.headFocus = statement.Attributes["headFocus"].Value;
                    }
                    else
                    {
                        message.headFocus = string.Empty;
                    }

                    if (statement.Attributes["cameraSetPosAndLookAt"] != null)
                    {
                        message.cameraLookAt = statement.Attributes["cameraSetPosAndLookAt"].Value;
                    }
                    else
                    {
                        message.cameraLookAt = string.Empty;
                    }

                    // playSFX takes precedence over playSFXRandom. Values are enum member names,
                    // and Enum.Parse throws on a name that does not match.
                    if (statement.Attributes["playSFX"] != null)
                    {
                        message.sfxIndex = (SoundManager.FxIndexes)System.Enum.Parse(typeof(SoundManager.FxIndexes), statement.Attributes["playSFX"].Value);
                    }
                    else if (statement.Attributes["playSFXRandom"] != null)
                    {
                        message.sfxRandom = (SoundManager.RandomFxIndexes)System.Enum.Parse(typeof(SoundManager.RandomFxIndexes), statement.Attributes["playSFXRandom"].Value);
                        message.sfxIsRandom = true;
                    }

                    if (statement.Attributes["changeNpcAnimation"] != null)
                    {
                        // The format is "id,value|id,value". For example, "a,1|b,0" queues a→1 and
                        // b→0, and each value must parse as an int.
                        string[] multipleIds = statement.Attributes["changeNpcAnimation"].Value.Split('|');
                        for (int i = 0; i < multipleIds.Length; i++)
                        {
                            string[] stateIdValue = multipleIds[i].Split(',');
                            message.setAnimationIDs.Enqueue(stateIdValue[0]);
                            message.animationValues.Enqueue(int.Parse(stateIdValue[1]));
                        }
                    }

                    if (statement.Attributes["script"] != null)
                    {
                        message.script = statement.Attributes["script"].Value;
                    }
                    else
                    {
                        message.script = string.Empty;
                    }


                    // TranslationManager.language is used as a 1-based index into each text list,
                    // so language 1 reads element 0. A missing or unknown phraseId falls back to
                    // id 1, which must exist.
                    if (statement.Attributes["phraseId"] != null)
                    {
                        int phraseId = int.Parse(statement.Attributes["phraseId"].Value);
                        if (currentTexts.ContainsKey(phraseId))
                        {
                            message.phrase = currentTexts[phraseId][TranslationManager.language - 1];
                        }
                        else
                        {
                            Debug.Log("Specified id wast not found. It will use a default one");
                            message.phrase = currentTexts[1][TranslationManager.language - 1];
                        }
                    }
                    else
                    {
                        Debug.Log("Phrase didn't specified id. It will use a default one");
                        message.phrase = currentTexts[1][TranslationManager.language - 1];
                    }

                    conversation.Add(message);
                }

                if (count > 1 && !wasPlayingDialogueTheme)
                {
                    wasPlayingDialogueTheme = true;
                }
            }
        }

        // PrintDialogue reads conversation[0], so at least one non-comment statement is required.
        PrintDialogue();
    }

    private void PrintDialogue()
    {
        currentDialogueIndex = 0;

        // The click plays only when the box is opening, not when it is already shown.
        if(!dialogueBox.activeSelf)
        {
            SoundManager.instance.PlaySFX(SoundManager.FxIndexes.CLICK);
        }

        dialogueBox.SetActive(true);
        boxScript.SetNpcName(npcName);

        // The value is two integers, "a,b", which are passed to the cinematic camera as its
        // position and look-at pair.
        if (conversation[0].cameraLookAt != string.Empty)
        {
            string[] value = conversation[0].cameraLookAt.Split(',');
            CinematicCamera.instance.SetPosAndLookAt(int.Parse(value[0]), int.Parse(value[1]));
        }

        while (conversation[0].setAnimationIDs.Count > 0 && conversation[0].animationValues.Count > 0)
        {
            GameEvents.ChangeNPCAnimationState(conversation[0].setAnimationIDs.Dequeue(), conversation[0].animationValues.Dequeue());
        }

        if (conversation[0].sfxIsRandom)
        {
            if (conversation[0].sfxRandom != SoundManager.RandomFxIndexes.NONE)
                SoundManager.instance.PlayRandom(conversation[0].sfxRandom);
        }
        else
        {
            if (conversation[0].sfxIndex != SoundManager.FxIndexes.NONE)
                SoundManager.instance.PlaySFX(conversation[0].sfxIndex);
        }

        if (conversation[0].script != string.Empty)
        {
            LoadScriptXML.instance.DoActions(conversation[0].script);
        }

        if (conversation[0].headFocus != string.Empty)
        {
            DispatchLookAtTransform(conversation[0].headFocus);
        }

        boxScript.ShowMessage(conversation[0], DoesHaveNext());
    }

    /// <summary>
    /// Eg = NpcSimple,1
    /// </summary>
    /// <param name="info"></param>
    private void DispatchLookAtTransform(string info)
    {
        string[] spltInfo = info.Split('|');

        // Each "owner,index" pair is dispatched in turn; an index past the look targets stops that
        // owner's look.
        for (int i = 0; i < spltInfo.Length; i++)
        {
            string[] individual = spltInfo[i].Split(',');

            m_dialogueLookTargets.DispathLookAtTransform(individual[0], int.Parse(individual[1]));
        }
    }

    public void NextPhrase()
    {
        currentDialogueIndex++;
        if (currentDialogueIndex < conversation.Count)
        {
            // The next button stays disabled until the phrase-ended event re-enables it for this
            // phrase.
            EnableNextMessage(false);

            // These are the same steps PrintDialogue runs for the first statement, in the same
            // order: camera, NPC animations, sound, script, head focus, then text.
            if (conversation[currentDialogueIndex].cameraLookAt != string.Empty)
            {
                string[] value = conversation[currentDialogueIndex].cameraLookAt.Split(',');
                CinematicCamera.instance.SetPosAndLookAt(int.Parse(value[0]), int.Parse(value[1]));
            }

            while (conversation[currentDialogueIndex].setAnimationIDs.Count > 0 && conversation[currentDialogueIndex].animationValues.Count > 0)
            {
                GameEvents.ChangeNPCAnimationState(conversation[currentDialogueIndex].setAnimationIDs.Dequeue(), conversation[currentDialogueIndex].animationValues.Dequeue());
            }

            if (conversation[currentDialogueIndex].sfxIsRandom)
            {
                if (conversation[currentDialogueIndex].sfxRandom != SoundManager.RandomFxIndexes.NONE)
                    SoundManager.instance.PlayRandom(conversation[currentDialogueIndex].sfxRandom);
            }
            else
            {
                if (conversation[currentDialogueIndex].sfxIndex != SoundManager.FxIndexes.NONE)
                    SoundManager.instance.PlaySFX(conversation[currentDialogueIndex].sfxIndex);
            }

            if (conversation[currentDialogueIndex].script != string.Empty)
            {
                LoadScriptXML.instance.DoActions(conversation[currentDialogueIndex].script);
            }

            if (conversation[currentDialogueIndex].headFocus != string.Empty)
            {
                DispatchLookAtTransform(conversation[currentDialogueIndex].headFocus);
            }

            boxScript.ShowMessage(conversation[currentDialogueIndex], DoesHaveNext());
        }
        else
        {
            // Without fadeOnEnd the actions run at once. With it, the box is hidden first and the
            // screen fades to 1, after which CheckFadeStatus runs the actions and fades back.
            if (!waitForFadeAtEnd)
            {
                VerifyNextActions();
            }
            else
            {
                HideDialogueBeforeFade();
                EffectsManager.instance.FadeScreen(1, dialogueFadeSpeed);
            }
        }
    }

    public bool DoesHaveNext()
    {
        // False on the last statement; with 3 statements, index 2 is at least 2. With an empty
        // list it is also false, because 0 is at least -1.
        if (currentDialogueIndex >= conversation.Count - 1)
            return false;

        return true;
    }

    /// <summary>
    /// Closes the box and clears input flags without raising exit events or restoring control,
    /// ready for the end fade.
    /// </summary>
    public void HideDialogueBeforeFade()
    {
        dialoguing = false;
        boxScript.ExitDialogue();
        sayingFeedback = false;
        nextMessageEnabled = false;
    }

    public void HideDialogueBox()
    {
        Debug.Log("Hide");
        EffectsManager.instance.HideVignette();
        dialogueBox.SetActive(false);
    }

    public void ExitDialogue(bool stopMusic = true)
    {
        // In the conversation path EndExitingDialogue is not called here; AfterVignette calls it
        // when the vignette-ended event reports no dialogue.
        GameEvents.StartExitDialogue();

        dialoguing = false;

        // The feedback path finishes at once, and the stopMusic argument decides whether the music
        // stops.
        if (sayingFeedback)
        {
            feedbackBoxScript.ExitDialogue();
            EndExitingDialogue(stopMusic);
        }
        else
        {
            GameEvents.MuteEmitters(false);
            boxScript.ExitDialogue();
        }

        EffectsManager.instance.FadeUI(!keepVignetAndHideUiAfterFirstDialogue);

        if (wasPlayingDialogueTheme)
        {
            wasPlayingDialogueTheme = false;
        }

        if (!keepVignetAndHideUiAfterFirstDialogue && EffectsManager.instance.IsShowingVignette())
            EffectsManager.instance.HideVignette();

        // These flags are cleared last because sayingFeedback chose the box to close above.
        sayingFeedback = false;
        nextMessageEnabled = false;
    }

    public void SetPlayingDialogueTheme(bool value)
    {
        wasPlayingDialogueTheme = value;
    }

    void EndExitingDialogue(bool stopMusic = true)
    {
        PlayerControls.instance.SetEquipesVisiblity(true);

        if (stopMusic)
            AudioController.StopTemporaryMusic();

        // A pending feedback script runs and returns early, so the state, controls and exit event
        // are not restored here.
        if (calledScriptAfterFeedback != string.Empty)
        {
            LoadScriptXML.instance.DoActions(calledScriptAfterFeedback);
            calledScriptAfterFeedback = string.Empty;
            return;
        }

        // The keep flag is one-shot: it is consumed here and skips the return to play once.
        if (keepVignetAndHideUiAfterFirstDialogue)
        {
            keepVignetAndHideUiAfterFirstDialogue = false;
            return;
        }
        // END_GAME and Cutscene states are left in place; other states switch back to Playing with
        // controls on.
        if (GameManager.instance.GetState() != GameManager.States.END_GAME && GameManager.instance.GetState() != GameManager.States.Cutscene)

        {
            GameManager.instance.SetState(GameManager.States.Playing);
            PlayerControls.instance.SetControlOnOff(true);
            CameraControlBradenor.instance.SetControlsOnOff(true);
            NewInteractionUI.instance.ShowActions();
        }


        GameEvents.ExitDialogue();
    }

    void VerifyNextActions()
    {
        // Every "actions" child runs through LoadDialoguesXML, in document order.
        foreach (XmlNode node in currentDialogue)
        {
            if (node.Name == "actions")
            {
                LoadDialoguesXML.instance.DoActionsRoutine(node.ChildNodes);
            }
        }
    }

    /// <summary>
    /// Subscribed to the phrase-ended event. While sayingFeedback is set, it targets the feedback
    /// box's button.
    /// </summary>
    void EnableNextMessage(bool pEnable = true)
    {
        nextMessageEnabled = pEnable;

        if (sayingFeedback)
        {
            feedbackBoxScript.ShowNextButton(pEnable);
        }
        else
        {
            boxScript.ShowNextButton(pEnable);
        }
    }


    /// <summary>
    /// This dialoguing parameter comes from the vignette event and hides the field of the same
    /// name.
    /// </summary>
    void AfterVignette(bool dialoguing, string customMusic)
    {
        if (dialoguing)
            BeginDialoguing(customMusic);
        else
            EndExitingDialogue();
    }

    /// <summary>
    /// Subscriptions are added here and removed in OnDisable, so a disabled system ignores these
    /// events.
    /// </summary>
    void OnEnable()
    {
        GameEvents.OnPhraseEnded += EnableNextMessage;
        GameEvents.OnVignetteEnded += AfterVignette;
        GameEvents.OnFadeEnded += CheckFadeStatus;
    }

    void OnDisable()
    {
        GameEvents.OnPhraseEnded -= EnableNextMessage;
        GameEvents.OnVignetteEnded -= AfterVignette;
        GameEvents.OnFadeEnded -= CheckFadeStatus;
    }

    /// <summary>
    /// The branches pair with this class's FadeScreen(1, ...) and FadeScreen(0, ...) calls.
    /// Start-fade branches are checked before end-fade ones.
    /// </summary>
    void CheckFadeStatus(int fadeStatus)
    {
        if (waitForFade && fadeStatus == 1)
        {
            //change pos
            if (setPlayerPos)
            {
                setPlayerPos = false;
                // The format is "x|y|z|r"; "1|0|2.5|90" gives position (1, 0, 2.5), and 90 is
                // passed as the second argument.
                var value = playerPosRotToSet.Split('|');
                GameEvents.SetPlayerPos(new Vector3(float.Parse(value[0]), float.Parse(value[1]), float.Parse(value[2])), float.Parse(value[3]));
            }

            if (setCamera)
            {
                CinematicCamera.instance.SetPosAndLookAt(int.Parse(cameraLookAtPoints[0]), int.Parse(cameraLookAtPoints[1]));
                setCamera = false;
            }

            if (onBeginDialogueScripts.Count > 0)
            {
                while (onBeginDialogueScripts.Count > 0)
                {
                    LoadScriptXML.instance.DoActions(onBeginDialogueScripts.Dequeue());
                }
            }

            EffectsManager.instance.FadeScreen(0, dialogueFadeSpeed);
            EffectsManager.instance.ShowVignette();
        }
        else if (waitForFade && fadeStatus == 0)
        {
            // Clearing waitForFade sends later fades to the end-fade branches.
            waitForFade = false;
            dialoguing = true;
        }
        else if (waitForFadeAtEnd && fadeStatus == 1)
        {
            //call what to do after dialogue
            VerifyNextActions();
            EffectsManager.instance.FadeScreen(0, dialogueFadeSpeed);
        }
        else if (waitForFadeAtEnd && fadeStatus == 0)
        {
            waitForFadeAtEnd = false;
        }
    }

    /// <summary>
    /// callNext restarts the dialogue through LoadDialoguesXML in the Dialogue state. Otherwise the
    /// state returns to previousState, which starts as Playing.
    /// </summary>
    public void PlayDialogue(bool callNext = false, string customMusic = "")
    {
        PlayerControls.instance.SetEquipesVisiblity(false);
        AudioController.PlayTemporaryMusic((customMusic != string.Empty ? customMusic : "dialogo"), 1);
        isPlaying = true;

        if (callNext)
        {
            SetDialogueState(false);
            LoadDialoguesXML.instance.RestartDialogue();
        }
        else
        {
            GameManager.instance.SetState(previousState);
            PlayerControls.instance.Stop(true);
        }
    }
}
