/*
 * Plays scripted camera sequences on the object this component sits on. LoadCinematicsXML reads
 * each cinematic from an XML resource into three parallel queues (action kinds, points, durations)
 * and stores it by id. StartCinematic, usually reached through the GameEvents start event, copies
 * those queues and calls CheckNextAction. CheckNextAction dequeues one action with the points and
 * durations it needs and runs it. Every action calls CheckNextAction again when it finishes,
 * through a DOTween OnComplete, a coroutine or a direct call, so the sequence runs itself out;
 * orbiting is driven by Update from fields that the rotate actions set and their coroutines clear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Xml;
using System.Globalization;
using UnityEngine.SceneManagement;

public class CinematicCamera : MonoBehaviour
{

    #region Variaveis e Metodos de Set/Get

    /// <summary>
    /// Each kind takes a fixed share of the parallel queues. wait takes one duration; lookAt and
    /// moveTo take one point and one duration; setPosition takes one point; moveToLookingAt takes
    /// one point and two durations. rotateAround and rotateAroundPlayer take two points (centre,
    /// then axis) and two durations (duration, then speed). Enqueuing and dequeuing must keep these
    /// counts, or every later action reads the wrong values.
    /// </summary>
    public enum CinematicActions
    {
        lookAt, setPosition, moveTo, rotateAround, moveToLookingAt, rotateAroundPlayer, wait
    };

    /// <summary>
    /// Holds one cinematic as three queues that are read in step; the durations queue also carries
    /// rotation speeds.
    /// </summary>
    public struct CinematicData
    {
        public string name;
        public Queue<CinematicActions> actions;
        public Queue<Vector3> sequencePoints;
        public Queue<float> sequenceDurations;

        /// <summary>
        /// When false, reaching the end of the actions fires no end events and leaves
        /// isPerformingCinematic set.
        /// </summary>
        public bool returnToPlayAtEndOfCinematic;
        /// <summary>
        /// Passed to EffectsManager.FadeUI when a cinematic with returnToPlayAtEndOfCinematic set
        /// reaches its end.
        /// </summary>
        public bool showUIAfterPlay;
    }

    /// <summary>
    /// Set by the first Awake only; later instances leave it pointing at the first.
    /// </summary>
    public static CinematicCamera instance = null;

    /// <summary>
    /// Sent with the load event so each CinematicPoint can destroy its object after registering its
    /// position.
    /// </summary>
    [SerializeField] public bool deletePoints = true;

    /// <summary>
    /// Maps a point index to a world position, filled by CinematicPoint components during loading.
    /// The int-index overloads and the index-based XML elements look positions up here and throw
    /// KeyNotFoundException for an index no point registered. Because the field is static, it is
    /// shared by all instances and replaced by each Awake.
    /// </summary>
    public static Dictionary<int, Vector3> cinematicPoints;

    /// <summary>
    /// Passed to Resources.Load, so the file sits under a Resources folder and is named without its
    /// extension.
    /// </summary>
    [SerializeField]
    const string cinematicsXMLPath = "XML/cinematicCamera";
    public Camera cinematicCamera;

    private Dictionary<string, CinematicData> cinematicsBook;
    /// <summary>
    /// Holds the cinematic being played. Its queues are copies made by StartCinematic, so the Add
    /// methods and CheckNextAction change only the running play.
    /// </summary>
    private CinematicData currentCinematic;
    /// <summary>
    /// Seconds for the running wait action, read by WaitCurrentWait.
    /// </summary>
    private float currentWait;
    /// <summary>
    /// True while a move-and-look action runs; Update does no orbiting while it is set.
    /// </summary>
    private bool lookAtWhileMove;
    /// <summary>
    /// Longer of the move and look durations: the time before the next action starts.
    /// </summary>
    private float lookAtWhileMoveDuration;
    private Vector3 pointToLookAtMoving;

    /// <summary>
    /// Update orbits while this is true and lookAtWhileMove is false.
    /// </summary>
    private bool rotateAround = true;
    private Vector3 pointToRotateAround;
    /// <summary>
    /// Degrees per second; Update scales it by frame time before passing it to
    /// Transform.RotateAround.
    /// </summary>
    private float rotateAroundSpeed = 1.0f;
    private Vector3 rotateAroundAxis;
    private float rotateAroundDuration;

    /// <summary>
    /// Axes picked by axisIndex: 0 is up, 1 is right, 2 is forward. Any other index throws
    /// IndexOutOfRangeException.
    /// </summary>
    private Vector3[] definedAxis;

    public bool isPerformingCinematic;

    #endregion

    #region Inicializacao

    /// <summary>
    /// Runs before any Start, so cinematicPoints exists before CinematicPoint components receive
    /// the load event fired from Start.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;            
        }

        if (cinematicCamera == null)
        {
            cinematicCamera = Camera.main;
        }

        cinematicPoints = new Dictionary<int, Vector3>();

        definedAxis = new Vector3[3];
        definedAxis[0] = Vector3.up;
        definedAxis[1] = Vector3.right;
        definedAxis[2] = Vector3.forward;        

        cinematicsBook = new Dictionary<string, CinematicData>();
    }

    void Start()
    {
        // Loading in Start, after every Awake and OnEnable in the scene, lets CinematicPoint
        // components subscribe to the load event before it fires.
        LoadCinematicsXML();
    }

    IEnumerator TestRoutine()
    {
        yield return new WaitForSeconds(0.1f);

        GameEvents.StartCinematic("teste");
    }

    #endregion

    #region Metodos de Update

    void Update()
    {
        // During an orbit, each frame turns the transform about pointToRotateAround by speed times
        // frame time degrees. With speed 30, a 4 second action turns about 120 degrees. The
        // move-and-look branch is empty, so orbiting pauses while lookAtWhileMove is set.
        if(lookAtWhileMove)
        {
        }
        else if(rotateAround)
        {
            transform.RotateAround(pointToRotateAround, rotateAroundAxis, rotateAroundSpeed * Time.deltaTime);
        }
    }

    #endregion

    #region Adiciona referencia do Cinematic

    /// <summary>
    /// Registers a ready-made cinematic; Dictionary.Add throws ArgumentException if the name is
    /// already in the book.
    /// </summary>
    public void AddCinematic(string cinematicName, CinematicData cinematicData)
    {
        cinematicsBook.Add(cinematicName, cinematicData);
    }

    #endregion

    #region Metodos para adicionar Cinematics

    /// <summary>
    /// The Add methods append to the running cinematic's copied queues, so they only extend the
    /// current play. They need StartCinematic to have run first, because before that the queues are
    /// null. Each method keeps the per-action queue counts listed on CinematicActions.
    /// </summary>
    public void AddCinematicWait(float duration)
    {
        currentCinematic.actions.Enqueue(CinematicActions.wait);
        currentCinematic.sequenceDurations.Enqueue(duration);
    }

    /// <summary>
    /// The int-index overloads resolve the point at call time, so a later change to cinematicPoints
    /// does not affect an action already enqueued.
    /// </summary>
    public void AddCinematicLookAt(int index, float duration)
    {
        currentCinematic.actions.Enqueue(CinematicActions.lookAt);
        currentCinematic.sequencePoints.Enqueue(cinematicPoints[index]);
        currentCinematic.sequenceDurations.Enqueue(duration);
    }

    public void AddCinematicLookAt(Vector3 point, float duration)
    {
        currentCinematic.actions.Enqueue(CinematicActions.lookAt);
        currentCinematic.sequencePoints.Enqueue(point);
        currentCinematic.sequenceDurations.Enqueue(duration);
    }


    public void AddCinematicSetPostion(int index)
    {
        currentCinematic.actions.Enqueue(CinematicActions.setPosition);
        currentCinematic.sequencePoints.Enqueue(cinematicPoints[index]);
    }

    public void AddCinematicSetPostion(Vector3 point)
    {
        currentCinematic.actions.Enqueue(CinematicActions.setPosition);
        currentCinematic.sequencePoints.Enqueue(point);
    }


    public void AddCinematicmoveTo(int index, float duration)
    {
        currentCinematic.actions.Enqueue(CinematicActions.moveTo);
        currentCinematic.sequencePoints.Enqueue(cinematicPoints[index]);
        currentCinematic.sequenceDurations.Enqueue(duration);
    }

    public void AddCinematicmoveTo(Vector3 point, float duration)
    {
        currentCinematic.actions.Enqueue(CinematicActions.moveTo);
        currentCinematic.sequencePoints.Enqueue(point);
        currentCinematic.sequenceDurations.Enqueue(duration);
    }


    public void AddCinematicMoveToLookingAt(int index, float moveToDuration, float lookAtDuration)
    {
        currentCinematic.actions.Enqueue(CinematicActions.moveToLookingAt);
        currentCinematic.sequencePoints.Enqueue(cinematicPoints[index]);
        currentCinematic.sequenceDurations.Enqueue(moveToDuration);
        currentCinematic.sequenceDurations.Enqueue(lookAtDuration);
    }

    public void AddCinematicMoveToLookingAt(Vector3 point1, float moveToDuration, float lookAtDuration)
    {
        currentCinematic.actions.Enqueue(CinematicActions.moveToLookingAt);
        currentCinematic.sequencePoints.Enqueue(point1);
        currentCinematic.sequenceDurations.Enqueue(moveToDuration);
        currentCinematic.sequenceDurations.Enqueue(lookAtDuration);
    }


    /// <summary>
    /// The axis is enqueued after the centre because CheckNextAction reads the centre first;
    /// duration goes before speed for the same reason.
    /// </summary>
    public void AddCinematicRotateAround(int index, float duration, float speed, Vector3 axis)
    {
        currentCinematic.actions.Enqueue(CinematicActions.rotateAround);
        currentCinematic.sequencePoints.Enqueue(cinematicPoints[index]);
        currentCinematic.sequencePoints.Enqueue(axis);
        currentCinematic.sequenceDurations.Enqueue(duration);
        currentCinematic.sequenceDurations.Enqueue(speed);
    }

    public void AddCinematicRotateAround(Vector3 point, float duration, float speed, Vector3 axis)
    {
        currentCinematic.actions.Enqueue(CinematicActions.rotateAround);
        currentCinematic.sequencePoints.Enqueue(point);
        currentCinematic.sequencePoints.Enqueue(axis);
        currentCinematic.sequenceDurations.Enqueue(duration);
        currentCinematic.sequenceDurations.Enqueue(speed);
    }


    /// <summary>
    /// axisIndex selects from definedAxis; for example, 1 orbits about Vector3.right.
    /// </summary>
    public void AddCinematicRotateAround(Vector3 point, float duration, float speed, int axisIndex)
    {
        currentCinematic.actions.Enqueue(CinematicActions.rotateAround);
        currentCinematic.sequencePoints.Enqueue(point);
        currentCinematic.sequencePoints.Enqueue(definedAxis[axisIndex]);
        currentCinematic.sequenceDurations.Enqueue(duration);
        currentCinematic.sequenceDurations.Enqueue(speed);
    }

    public void AddCinematicRotateAround(int index, float duration, float speed, int axisIndex)
    {
        currentCinematic.actions.Enqueue(CinematicActions.rotateAround);
        currentCinematic.sequencePoints.Enqueue(cinematicPoints[index]);
        currentCinematic.sequencePoints.Enqueue(definedAxis[axisIndex]);
        currentCinematic.sequenceDurations.Enqueue(duration);
        currentCinematic.sequenceDurations.Enqueue(speed);
    }

    #endregion

    #region Metodos para Executar as acoes

    /// <summary>
    /// The duration goes through a field because the coroutine is started by name with no argument;
    /// CheckNextAction runs when the wait ends.
    /// </summary>
    void CinematicWait(float duration)
    {
        currentWait = duration;
        StartCoroutine("WaitCurrentWait");
    }
    IEnumerator WaitCurrentWait() { yield return new WaitForSeconds(currentWait); CheckNextAction(); }

    /// <summary>
    /// DOLookAt turns the transform to face point over duration seconds, and OnComplete starts the
    /// next action.
    /// </summary>
    void CinematicLookAt(Vector3 point, float duration, Ease ease = Ease.Linear)
    {
        transform.DOLookAt(point, duration).SetEase(ease)
                                         .OnComplete(CheckNextAction);

    }
    
    /// <summary>
    /// Takes effect at once, so the next action starts in the same call.
    /// </summary>
    void CinematicSetPostion(Vector3 point)
    {
        transform.position = point;
        CheckNextAction();
    }

    /// <summary>
    /// Moves to point over duration seconds and continues with the next action when the tween
    /// completes.
    /// </summary>
    void CinematicMoveTo(Vector3 point, float duration, Ease ease = Ease.Linear)
    {        
                
        transform.DOMove(point, duration).SetEase(ease)
                                         .OnComplete(CheckNextAction);
    }
    
    /// <summary>
    /// The move and the turn are two tweens started together, and neither chains on completion.
    /// Instead the coroutine waits for the longer of the two durations and then continues. With
    /// duration 2 and lookDuration 3, the next action starts after 3 seconds.
    /// </summary>
    void CinematicMoveToLookingAt(Vector3 point, float moveToDuration, float lookAtDuration, Ease ease = Ease.Linear)
    {
        transform.DOMove(point, moveToDuration).SetEase(ease);

        //Tratando looking
        lookAtWhileMove = true;
        lookAtWhileMoveDuration = moveToDuration > lookAtDuration ? moveToDuration : lookAtDuration;
        this.pointToLookAtMoving = point;
        transform.DOLookAt(pointToLookAtMoving, lookAtDuration).SetEase(ease);
        StartCoroutine("MoveToLookingAtCoroutine");
    }

    IEnumerator MoveToLookingAtCoroutine()
    {
        yield return new WaitForSeconds(lookAtWhileMoveDuration);
        lookAtWhileMove = false;
        CheckNextAction();
    }

    /// <summary>
    /// Stores the orbit settings for Update and sets rotateAround. The coroutine clears the flag
    /// after duration seconds and moves on.
    /// </summary>
    void CinematicRotateAround(Vector3 point, float duration, float speed, Vector3 axis, Ease ease = Ease.Linear)
    {
        rotateAround = true;
        pointToRotateAround = point;
        rotateAroundDuration = duration;
        rotateAroundSpeed = speed;
        rotateAroundAxis = axis;

        StartCoroutine("RotateAroundCoroutine");
    }

    IEnumerator RotateAroundCoroutine()
    {        
        yield return new WaitForSeconds(rotateAroundDuration);
        rotateAround = false;
        CheckNextAction();
    }

    #endregion

    /// <summary>
    /// Places the camera at one registered point, facing another. It first fires the start event
    /// with the id game_event_for_dialogue, which StartCinematic plays only if the book holds a
    /// cinematic with that id. A missing index throws inside the try and is logged, but the event
    /// has already fired by then.
    /// </summary>
    public void SetPosAndLookAt(int pos, int look)
    {
        try
        {
            GameEvents.StartCinematic("game_event_for_dialogue");

            transform.position = cinematicPoints[pos];
            transform.LookAt(cinematicPoints[look]);
        }
        catch (System.Exception)
        {
            print("[ERROR!]: Fail to load cinematic points " + pos + " and " + look);
            return;
        }
    }

    /// <summary>
    /// look is a set of Euler angles in degrees, not a target point: (0, 90, 0) faces along world
    /// +X.
    /// </summary>
    public void SetPosVectorLookVector(Vector3 pos, Vector3 look)
    {
        GameEvents.StartCinematic("game_event_for_dialogue");
        transform.position = pos;
        transform.rotation = Quaternion.Euler(look);
    }
      
    #region StartCinematic

    /// <summary>
    /// An id missing from the book does nothing, and isPerformingCinematic keeps its value.
    /// </summary>
    public void StartCinematic(string id)
    {
        if (cinematicsBook.ContainsKey(id))
        {
            isPerformingCinematic = true;
            
            currentCinematic = cinematicsBook[id];
            // Each play dequeues from its own copies, so the book keeps the cinematic for the next one.
            currentCinematic.actions = new Queue<CinematicActions>(currentCinematic.actions);
            currentCinematic.sequencePoints = new Queue<Vector3>(currentCinematic.sequencePoints);
            currentCinematic.sequenceDurations = new Queue<float>(currentCinematic.sequenceDurations);
            CheckNextAction();
        }
        else if (!id.Equals(string.Empty))
        {
        }
    }

    #endregion

    #region CheckNextAction

    /// <summary>
    /// Each action kind dequeues exactly its share as listed on CinematicActions. C# evaluates
    /// arguments left to right, so moveToLookingAt gets the move duration before the look duration,
    /// and rotateAroundPlayer gets the duration, then the speed, then the axis. The play ends here
    /// once no actions are left.
    /// </summary>
    void CheckNextAction()
    {
        if (currentCinematic.actions.Count > 0)
        {
            switch (currentCinematic.actions.Dequeue())
            {
                case CinematicActions.lookAt:
                    CinematicLookAt(currentCinematic.sequencePoints.Dequeue(), currentCinematic.sequenceDurations.Dequeue());
                    break;
                case CinematicActions.moveTo:
                    CinematicMoveTo(currentCinematic.sequencePoints.Dequeue(), currentCinematic.sequenceDurations.Dequeue());
                    break;
                case CinematicActions.moveToLookingAt:
                    CinematicMoveToLookingAt(currentCinematic.sequencePoints.Dequeue(), currentCinematic.sequenceDurations.Dequeue(), currentCinematic.sequenceDurations.Dequeue());
                    break;
                case CinematicActions.rotateAround:
                    // Locals keep the order explicit: centre and axis come from the points queue,
                    // and duration and speed come from the durations queue.
                    Vector3 point = currentCinematic.sequencePoints.Dequeue();
                    float duration = currentCinematic.sequenceDurations.Dequeue();
                    float speed = currentCinematic.sequenceDurations.Dequeue();
                    Vector3 axis = currentCinematic.sequencePoints.Dequeue();

                    CinematicRotateAround(point, (duration), speed, axis);
                    break;
                case CinematicActions.setPosition:
                    CinematicSetPostion(currentCinematic.sequencePoints.Dequeue());
                    break;
                case CinematicActions.rotateAroundPlayer:
                    // The queued centre is replaced by the position of the object named Player if
                    // one is found at this moment. Otherwise the orbit centres on the queued
                    // value, which the XML loader sets to Vector3.zero.
                    Vector3 nominalPoint = currentCinematic.sequencePoints.Dequeue();

                    GameObject player = GameObject.Find("Player");
                    if (player != null) {
                        nominalPoint = player.transform.position;
                    }

                    CinematicRotateAround(nominalPoint, currentCinematic.sequenceDurations.Dequeue(), currentCinematic.sequenceDurations.Dequeue(), currentCinematic.sequencePoints.Dequeue());
                    break;
                case CinematicActions.wait:
                    CinematicWait(currentCinematic.sequenceDurations.Dequeue());
                    break;
            }
        }
        else
        {
            // Hands control back only for cinematics marked returnToPlaying. It ends the cinematic
            // event, clears the flag, fades the UI by showUIAfterPlay, hides the vignette and sets
            // the game state to Playing.
            if (currentCinematic.returnToPlayAtEndOfCinematic)
            {
                GameEvents.EndCinematic();
                isPerformingCinematic = false;
                EffectsManager.instance.FadeUI(currentCinematic.showUIAfterPlay);
                EffectsManager.instance.HideVignette();
                GameManager.instance.SetState(GameManager.States.Playing);
            }
        } 
    }

    #endregion

    #region Leitura do XML

    /// <summary>
    /// Builds cinematicsBook from the XML resource, reading only the first cinematics element. Each
    /// child that is not a comment must carry an id, and a repeated id makes Dictionary.Add throw.
    /// Inside a cinematic, the element name picks the action, names outside the switch are skipped,
    /// and a missing attribute throws NullReferenceException.
    /// </summary>
    void LoadCinematicsXML()
    {
        // Resources.Load returns null for a missing asset, and the as cast gives null for a
        // non-text asset; either makes the read of text throw.
        TextAsset textAsset = Resources.Load(cinematicsXMLPath) as TextAsset;
        XmlDocument xmldoc = new XmlDocument();
        // With no resolver, external entities and DTDs referenced by the file are not fetched.
        xmldoc.XmlResolver = null;
        xmldoc.LoadXml(textAsset.text);
        
        XmlNodeList nodeList = xmldoc.GetElementsByTagName("cinematics");
        XmlNode cinematicsNode = nodeList[0];
        XmlNodeList cinematicsList = cinematicsNode.ChildNodes;

        // Indicando que o CinematicsXML Terminou de carregar
        GameEvents.EndLoadCinematics(deletePoints);
        
        //Le cada Cinematica
        foreach (XmlNode cinematic in cinematicsList)
        {
            if (cinematic.NodeType == XmlNodeType.Comment) { continue; }

            // Index-based elements read cinematicPoints, which the CinematicPoint handlers filled
            // when the EndLoadCinematics event was raised just before this loop.
            string cinematicId = cinematic.Attributes["id"].Value;
            CinematicData cinematicData = new CinematicData();
            cinematicData.actions = new Queue<CinematicActions>();
            cinematicData.sequencePoints = new Queue<Vector3>();
            cinematicData.sequenceDurations = new Queue<float>();

            cinematicData.name = cinematicId;
            //Procura se a propriedade unity-back para o player esta ativada
            if (cinematic.Attributes["returnToPlaying"] != null)
            {
                // Only the exact text true enables it; True or 1 leave it false.
                cinematicData.returnToPlayAtEndOfCinematic = cinematic.Attributes["returnToPlaying"].Value == "true" ? true : false;
            }

            if (cinematic.Attributes["showUIAfterPlay"] != null)
            {
                // Presence alone counts here, so showUIAfterPlay="false" also sets it to true.
                cinematicData.showUIAfterPlay = true;
            }

            XmlNodeList actionsAndDurations = cinematic.ChildNodes;

            //Passando pelas acoes/tempos
            foreach (XmlNode el in actionsAndDurations)
            {
                if (el.NodeType == XmlNodeType.Comment) { continue; }
                
                switch (el.Name)
                {
                    case "wait":
                        cinematicData.actions.Enqueue(CinematicActions.wait);
                        // Numbers are parsed with the invariant culture, so decimals use a dot
                        // (for example 1.5) whatever the device language is.
                        cinematicData.sequenceDurations.Enqueue(float.Parse(el.Attributes["duration"].Value, CultureInfo.InvariantCulture));
                        break;
                    case "lookAtVector":
                        cinematicData.actions.Enqueue(CinematicActions.lookAt);

                        Vector3 valuesLookAtVector;
                        valuesLookAtVector.x = float.Parse(el.Attributes["x"].Value, CultureInfo.InvariantCulture);
                        valuesLookAtVector.y = float.Parse(el.Attributes["y"].Value, CultureInfo.InvariantCulture);
                        valuesLookAtVector.z = float.Parse(el.Attributes["z"].Value, CultureInfo.InvariantCulture);

                        cinematicData.sequencePoints.Enqueue(valuesLookAtVector);
                        cinematicData.sequenceDurations.Enqueue(float.Parse(el.Attributes["duration"].Value, CultureInfo.InvariantCulture));
                        break;
                    case "lookAtIndex":
                        cinematicData.actions.Enqueue(CinematicActions.lookAt);
                        cinematicData.sequencePoints.Enqueue(cinematicPoints[int.Parse(el.Attributes["index"].Value)]);
                        cinematicData.sequenceDurations.Enqueue(float.Parse(el.Attributes["duration"].Value, CultureInfo.InvariantCulture));
                        break;
                    case "setPositionVector":
                        cinematicData.actions.Enqueue(CinematicActions.setPosition);

                        Vector3 valueSetPosition;
                        valueSetPosition.x = float.Parse(el.Attributes["x"].Value, CultureInfo.InvariantCulture);
                        valueSetPosition.y = float.Parse(el.Attributes["y"].Value, CultureInfo.InvariantCulture);
                        valueSetPosition.z = float.Parse(el.Attributes["z"].Value, CultureInfo.InvariantCulture);
                        cinematicData.sequencePoints.Enqueue(valueSetPosition);
                        break;
                    case "setPositionIndex":
                        cinematicData.actions.Enqueue(CinematicActions.setPosition);
                        cinematicData.sequencePoints.Enqueue(cinematicPoints[int.Parse(el.Attributes["index"].Value)]);
                        break;
                    case "moveToVector":
                        Vector3 valuesMoveToVector;
                        valuesMoveToVector.x = float.Parse(el.Attributes["x"].Value, CultureInfo.InvariantCulture);
                        valuesMoveToVector.y = float.Parse(el.Attributes["y"].Value, CultureInfo.InvariantCulture);
                        valuesMoveToVector.z = float.Parse(el.Attributes["z"].Value, CultureInfo.InvariantCulture);

                        cinematicData.actions.Enqueue(CinematicActions.moveTo);
                        cinematicData.sequencePoints.Enqueue(valuesMoveToVector);
                        cinematicData.sequenceDurations.Enqueue(float.Parse(el.Attributes["duration"].Value, CultureInfo.InvariantCulture));

                        break;
                    case "moveToIndex":                        
                        cinematicData.actions.Enqueue(CinematicActions.moveTo);
                        cinematicData.sequencePoints.Enqueue(cinematicPoints[int.Parse(el.Attributes["index"].Value)]);
                        cinematicData.sequenceDurations.Enqueue(float.Parse(el.Attributes["duration"].Value, CultureInfo.InvariantCulture));

                        break;
                    case "moveToLookingAtVector"://moveToLookingAt
                        Vector3 valuesMoveToLookingAtVector;
                        valuesMoveToLookingAtVector.x = float.Parse(el.Attributes["x"].Value, CultureInfo.InvariantCulture);
                        valuesMoveToLookingAtVector.y = float.Parse(el.Attributes["y"].Value, CultureInfo.InvariantCulture);
                        valuesMoveToLookingAtVector.z = float.Parse(el.Attributes["z"].Value, CultureInfo.InvariantCulture);

                        cinematicData.actions.Enqueue(CinematicActions.moveToLookingAt);
                        cinematicData.sequencePoints.Enqueue(valuesMoveToLookingAtVector);
                        cinematicData.sequenceDurations.Enqueue(float.Parse(el.Attributes["duration"].Value, CultureInfo.InvariantCulture));
                        cinematicData.sequenceDurations.Enqueue(float.Parse(el.Attributes["lookDuration"].Value, CultureInfo.InvariantCulture));

                        break;
                    case "moveToLookingAtIndex":
                        cinematicData.actions.Enqueue(CinematicActions.moveToLookingAt);
                        cinematicData.sequencePoints.Enqueue(cinematicPoints[int.Parse(el.Attributes["index"].Value)]);
                        cinematicData.sequenceDurations.Enqueue(float.Parse(el.Attributes["duration"].Value, CultureInfo.InvariantCulture));
                        cinematicData.sequenceDurations.Enqueue(float.Parse(el.Attributes["lookDuration"].Value, CultureInfo.InvariantCulture));

                        break;
                    case "rotateAroundVV":
                        Vector3 valuesRotateAroundVVPoint;
                        valuesRotateAroundVVPoint.x = float.Parse(el.Attributes["x"].Value, CultureInfo.InvariantCulture);
                        valuesRotateAroundVVPoint.y = float.Parse(el.Attributes["y"].Value, CultureInfo.InvariantCulture);
                        valuesRotateAroundVVPoint.z = float.Parse(el.Attributes["z"].Value, CultureInfo.InvariantCulture);
                       
                        Vector3 valuesRotateAroundVVAxis;
                        valuesRotateAroundVVAxis.x = float.Parse(el.Attributes["axisX"].Value, CultureInfo.InvariantCulture);
                        valuesRotateAroundVVAxis.y = float.Parse(el.Attributes["axisY"].Value, CultureInfo.InvariantCulture);
                        valuesRotateAroundVVAxis.z = float.Parse(el.Attributes["axisZ"].Value, CultureInfo.InvariantCulture);

                        cinematicData.actions.Enqueue(CinematicActions.rotateAround);
                        cinematicData.sequencePoints.Enqueue(valuesRotateAroundVVPoint);
                        cinematicData.sequencePoints.Enqueue(valuesRotateAroundVVAxis);
                        cinematicData.sequenceDurations.Enqueue(float.Parse(el.Attributes["duration"].Value, CultureInfo.InvariantCulture));
                        cinematicData.sequenceDurations.Enqueue(float.Parse(el.Attributes["speed"].Value, CultureInfo.InvariantCulture));

                        break;
                    case "rotateAroundII":
                        cinematicData.actions.Enqueue(CinematicActions.rotateAround);
                        cinematicData.sequencePoints.Enqueue(cinematicPoints[int.Parse(el.Attributes["index"].Value)]);
                        cinematicData.sequencePoints.Enqueue(definedAxis[int.Parse(el.Attributes["axisIndex"].Value)]);
                        cinematicData.sequenceDurations.Enqueue(float.Parse(el.Attributes["duration"].Value, CultureInfo.InvariantCulture));
                        cinematicData.sequenceDurations.Enqueue(float.Parse(el.Attributes["speed"].Value, CultureInfo.InvariantCulture));

                        break;
                    case "rotateAroundIV":
                        //index antes
                        Vector3 valuesRotateAroundIVAxis;
                        valuesRotateAroundIVAxis.x = float.Parse(el.Attributes["axisX"].Value, CultureInfo.InvariantCulture);
                        valuesRotateAroundIVAxis.y = float.Parse(el.Attributes["axisY"].Value, CultureInfo.InvariantCulture);
                        valuesRotateAroundIVAxis.z = float.Parse(el.Attributes["axisZ"].Value, CultureInfo.InvariantCulture);

                        cinematicData.actions.Enqueue(CinematicActions.rotateAround);
                        cinematicData.sequencePoints.Enqueue(cinematicPoints[int.Parse(el.Attributes["index"].Value)]);
                        cinematicData.sequencePoints.Enqueue(valuesRotateAroundIVAxis);
                        cinematicData.sequenceDurations.Enqueue(float.Parse(el.Attributes["duration"].Value, CultureInfo.InvariantCulture));
                        cinematicData.sequenceDurations.Enqueue(float.Parse(el.Attributes["speed"].Value, CultureInfo.InvariantCulture));
                        break;
                    case "rotateAroundVI":
                        Vector3 valuesRotateAroundVIPoint;
                        valuesRotateAroundVIPoint.x = float.Parse(el.Attributes["x"].Value, CultureInfo.InvariantCulture);
                        valuesRotateAroundVIPoint.y = float.Parse(el.Attributes["y"].Value, CultureInfo.InvariantCulture);
                        valuesRotateAroundVIPoint.z = float.Parse(el.Attributes["z"].Value, CultureInfo.InvariantCulture);

                        cinematicData.actions.Enqueue(CinematicActions.rotateAround);
                        cinematicData.sequencePoints.Enqueue(valuesRotateAroundVIPoint);
                        cinematicData.sequencePoints.Enqueue(definedAxis[int.Parse(el.Attributes["axisIndex"].Value)]);
                        cinematicData.sequenceDurations.Enqueue(float.Parse(el.Attributes["duration"].Value, CultureInfo.InvariantCulture));
                        cinematicData.sequenceDurations.Enqueue(float.Parse(el.Attributes["speed"].Value, CultureInfo.InvariantCulture));
                        break;
                    // The centre is only a placeholder; CheckNextAction swaps in the player's
                    // position at play time.
                    case "rotateAroundPlayer":
                        //Pode vir como zero para todas as opcoes
                        Vector3 valuesRotateAroundPlayer = Vector3.zero;

                        cinematicData.actions.Enqueue(CinematicActions.rotateAroundPlayer);
                        cinematicData.sequencePoints.Enqueue(valuesRotateAroundPlayer);
                        cinematicData.sequencePoints.Enqueue(new Vector3(float.Parse(el.Attributes["axisX"].Value, CultureInfo.InvariantCulture), float.Parse(el.Attributes["axisY"].Value, CultureInfo.InvariantCulture), float.Parse(el.Attributes["axisZ"].Value, CultureInfo.InvariantCulture)));
                        cinematicData.sequenceDurations.Enqueue(float.Parse(el.Attributes["duration"].Value, CultureInfo.InvariantCulture));
                        cinematicData.sequenceDurations.Enqueue(float.Parse(el.Attributes["speed"].Value, CultureInfo.InvariantCulture));                        
                        break;
                }
            }
            //Adiciona a cinematica
            cinematicsBook.Add(cinematicId, cinematicData);          
        }
        // Indicando que o CinematicsXML terminou de carregar depois de preencher os dados 
        GameEvents.EndLoadCinematics(deletePoints);
    }

    #endregion

    #region OnEnable e OnDisable

    /// <summary>
    /// Cinematics start through GameEvents only while this component is enabled.
    /// </summary>
    void OnEnable()
    {
        GameEvents.OnStartCinematic += StartCinematicFromScrip;
    }

    void OnDisable()
    {
        GameEvents.OnStartCinematic -= StartCinematicFromScrip;
    }

    #endregion

    #region Eventos vindo do OnStartCinematic obtido com GameEvents

    void StartCinematicFromScrip(string cinematicId)
    {
        StartCinematic(cinematicId);
    }

    #endregion
}
