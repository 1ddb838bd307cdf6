/*
 * Runs a single player character: each physics step in the Playing state it pushes movement values
 * to the Animator, then turns input into a camera-relative heading and rigidbody velocity. Speed
 * builds in two stages, an ignite value that climbs to 1 and then an acceleration value that
 * climbs to 1, and a short wall raycast can cancel it. Actions come in through
 * GameEvents.OnAction, which stops the player, writes the Animator "action" integer, turns
 * controls off and changes the game state; EndAction or StopAction undo this. The remaining
 * methods swap tool meshes between hand, back and belt, play sounds and particles, and forward
 * events. The fields controlsOn, doingAction and tempSpeed are static, so every instance shares
 * them.
 */
using DG.Tweening;
using UnityEngine;

public class PlayerControls : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; any later copy destroys its own GameObject.
    /// </summary>
    public static PlayerControls instance;

    public PlayerBalance playerBalance;

    /// <summary>
    /// Values are cast to int for the Animator "action" parameter, so reordering members changes
    /// the numbers the Animator receives; the last three take their numbers from the HUD
    /// interaction enum.
    /// </summary>
    public enum ActionType
    {
        NONE, ACTION_EAT, ACTION_DRINK, ACTION_SEARCH,
        ACTION_DIG, ACTION_CUT, ACTION_COLLECTGROUND, ACTION_PLACEMENT,
        ACTION_DIE, ACTION_SEARCH_LOOP, ACTION_SEARCH_END,
        ACTION_DIG_END, ACTION_CUT_END, ACTION_DEATH, ACTION_GRIND,
        ACTION_GRIND_END, ACTION_PRAY, ACTION_BEFORE_PRAY, ACTION_HOEIN, ACTION_HOEOUT, ACTION_KNIFEIN,
        ACTION_KNIFEOUT, ACTION_PRAY_LOAD, ACTION_COLLECT_CANASTRA, ACTION_CUT_CONTINUOUS, ACTION_OPEN_GATE, COLLECT_ABOVE,
        COLLECT = (int)GameHudInteractionCatalog.HudInteractionIndexes.COLLECT,
        INTERACTING = (int)GameHudInteractionCatalog.HudInteractionIndexes.INTERACT,
        PRAY = (int)GameHudInteractionCatalog.HudInteractionIndexes.PRAY
    }

    /// <summary>
    /// PlayFootStep casts a ground texture index to this enum, so member order decides which index
    /// maps to which step type.
    /// </summary>
    public enum StepType
    {
        Ground, Sand, Bush, Clay, Mud, Grass, Stone, Gravel, None, Nada, Nie
    }

    public static int MOV_CLIMB = 1;

    [Header("Move Settings")]
    public float horizontalAxis;
    public float verticalAxis;
    public float velocity;
    /// <summary>
    /// Both are captured in Start: the default is restored by the editor F9 key, and the initial
    /// value is restored when tiredness ends.
    /// </summary>
    float defaultMaximumRunSpeed;
    float initialMaximumRunSpeed;
    public float maximumRunSpeed = 3.1f;
    public float maximumWalkSpeed = 1.5f;
    public float tiredRunSpeed = 1.2f;

    public float turnDirection = 1f;

    public StepType stepType;

    /// <summary>
    /// Static and shared. Move returns at once while this is false.
    /// </summary>
    static bool controlsOn;

    public Vector3 tempDir;
    public Vector3 direction;

    protected float animSpeed;

    bool run;
    bool stopWalk;

    float rotationTime;

    bool isMoving;
    Vector3 previousPosition;

    [Tooltip("Quao rapido vai aquecer")]
    public float igniteSpeed = 3f;
    [Tooltip("A velocidade que cicera muda de direcao atual")]
    public float rotateTorwardSpeed = 3f;
    [Tooltip("Quao rapido acelera")]
    public float accelerationSpeed = 1f;
    [Tooltip("a velocidade em que a direcao atual muda para a do controle")]
    public float directionLerpSpeed = 1f;
    public float decelarationRate = 5f;

    /// <summary>
    /// Current speed, sent to the Animator as "moveSpeed". Without input it decays by
    /// decelarationRate per second, down to 0.
    /// </summary>
    public static float tempSpeed;
    public static float distWalked;

    ActionType currentAction;

    /// <summary>
    /// Dead zone on the positive side of each axis; the negative side uses the literal -0.1.
    /// </summary>
    const float AXIS_MIN_SENSITIVITY = 0.1f;

    int newInstance;

    bool isHoe;

    /// <summary>
    /// True from DoAction until EndAction, StopAction or EndCut. While it is true,
    /// SetControlOnOff(false) skips Stop.
    /// </summary>
    public static bool doingAction;

    float forwardAmount;

    float previewDirectionX;
    float previewDirectionZ;

    Vector3 newForward;

    float tempH;

    [Tooltip("Antes do jogador comecar a andar, o tempo que deve manter pressionado, tipo aquecendo")]
    public float ignite;
    [Tooltip("A aceleracao total do jogador, depois de ter aquecido, 0 = 0% / 1 = 100%")]
    public float acceleration;


    Vector3 directionForTurn;

    bool running;
    /// <summary>
    /// Signed angle in degrees, from -180 to 180, between current facing and the desired heading;
    /// sent to the Animator as "angle".
    /// </summary>
    public float trueAngle;
    public float noSignAngle;

    bool left;

    [Tooltip("Quantos loops de Idle devem ser executados, para que ocorra animação de Distração")]
    public int idleLoop = 5;

    [Tooltip("Quantos loops de Idle-heat devem ser executados, para que ocorra animação de Distração")]
    public int idleHeatLoop = 5;

    /// <summary>
    /// Length of the forward wall raycast in Move. A hit within this range and under minAngleToStop
    /// degrees zeroes the speed.
    /// </summary>
    [SerializeField] private float minDistanceToStop = 0.5f;
    [SerializeField] private float minAngleToStop = 30f;

    bool hoeIn;
    bool hoeOut;
    bool knifeIn;
    bool knifeOut;

    /// <summary>
    /// 0 while acceleration is below 1, otherwise 1; fed to the Animator.
    /// </summary>
    int armsInstance;

    public bool tired;

    /// <summary>
    /// Count completed idle loops for EndOfAnimation's distraction trigger.
    /// </summary>
    int idleLoopCount;
    int idleHeatLoopCount;

    public Vector3 turnAngle;
    public Vector3 curretnAngle;

    [SerializeField] private LayerMask wallsLayer;
    public UtilsGroundPlacer utilsGroundPlacer;

    [Header("Equips Settings")]
    [SerializeField] GameObject hoeHand;
    public GameObject knifeHand;

    [SerializeField] GameObject hoeBack;
    public GameObject hoeRopeBack;

    public GameObject knifeBelt;
    public GameObject knifeSwordBelt;
    public MeshRenderer[] equipsMeshes;

    [Header("Particles Settings")]
    public GameObject grindSmokeObj;
    public ParticleSystem stepSmoke;

    // Night Settings
    [Header("Night Settings")]
    public bool isHoldingTorch;
    public bool isNearLight;
    public LightSource lastLightSource;

    bool changeAnim;

    Camera mainCamera;
    CapsuleCollider myCollider;
    Rigidbody myBody;
    Animator myAnim;

    /// <summary>
    /// Keeps one instance. On a loaded game it moves the player to the saved position and snaps it
    /// to the ground.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            if (!SaveLoadManager.IsCurrentGameNew())
            {
                this.utilsGroundPlacer = base.GetComponent<UtilsGroundPlacer>();
                this.transform.position = SaveLoadManager.GetPlayerPosition();
                utilsGroundPlacer.enabled = true;
                utilsGroundPlacer.Place();
            }
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        // Body and Animator must be fetched before SetControlOnOff(false) below, because that call
        // runs Stop, which uses both.
        myBody = GetComponent<Rigidbody>();

        myAnim = GetComponent<Animator>();
        myCollider = GetComponent<CapsuleCollider>();

        // The final call turns controls off, and through Stop it also zeroes speed and cross-fades
        // to Idle, so the player starts still and unable to move.
        SetControlOnOff(true);

        previousPosition = transform.localPosition;

        mainCamera = Camera.main;

        Cursor.lockState = CursorLockMode.Locked;

        SetControlOnOff(false);
    }

    void Start()
    {
        // the game scene's start: the auto-save begins
        if (!SaveLoadManager.instance.IsAutoSaveEnabled()) SaveLoadManager.instance.EnableAutoSaving();
        // Kept so SetTired can restore the run cap; the balance settings below do not change
        // maximumRunSpeed.
        initialMaximumRunSpeed = maximumRunSpeed;
        if (playerBalance != null)
        {
            // Joystick and keyboard have separate tuning tables, chosen once at start.
            PlayerBalance.Settings settings = InputController.HasJoystick() ? playerBalance.JoystickSettings : playerBalance.KeyboardSettings;
            accelerationSpeed = settings.accelerationSpeed;
            decelarationRate = settings.decelerationRate;
            directionLerpSpeed = settings.directionLerpSpeed;
            igniteSpeed = settings.igniteSpeed;
            rotateTorwardSpeed = settings.rotateTorwardSpeed;
        }

        defaultMaximumRunSpeed = maximumRunSpeed;

    }

    void OnEnable()
    {
        // Each subscription has a matching removal in OnDisable, so a disabled player receives no
        // events.
        GameEvents.OnAction += DoAction;
        GameEvents.OnStateChanged += ValidateState;
        GameEvents.OnStopPlayer += Stop;
        GameEvents.OnSetPlayerPos += SetPosAndRotation;
        GameEvents.OnControlsOffOn += SetControlOnOff;
        GameEvents.OnSetSaveData += SetThisForSave;
    }

    void OnDisable()
    {
        GameEvents.OnAction -= DoAction;
        GameEvents.OnStateChanged -= ValidateState;
        GameEvents.OnStopPlayer -= Stop;
        GameEvents.OnSetPlayerPos -= SetPosAndRotation;
        GameEvents.OnControlsOffOn -= SetControlOnOff;
        GameEvents.OnSetSaveData -= SetThisForSave;
    }

    void FixedUpdate()
    {
        // Editor-only: F6 raises the run cap to 7 and F9 restores the default.
        if (Input.GetKeyDown(KeyCode.F6) && Application.isEditor)
        {
            maximumRunSpeed = 7;
        }
        if (Input.GetKeyDown(KeyCode.F9) && Application.isEditor)
        {
            maximumRunSpeed = defaultMaximumRunSpeed;
        }

        // Animate runs before Move, so the Animator gets the values left by the previous step.
        if (GameManager.instance.GetState() == GameManager.States.Playing)
        {
            Animate();
            Move();
        }
    }

    public void PlayerLookAt(Vector3 pos)
    {
        this.transform.LookAt(pos);
    }

    /// <summary>
    /// Sets the local position, then snaps it to the ground with Place.
    /// </summary>
    public void SetPlayerPosition(Vector3 newPosition)
    {
        this.transform.localPosition = newPosition;
        utilsGroundPlacer.Place();
    }

    #region ANIMATION_CONTROLS
    /// <summary>
    /// Copies the movement fields to Animator parameters; Stop also calls it so a stop shows at
    /// once.
    /// </summary>
    void Animate()
    {
        myAnim.SetFloat("moveSpeed", tempSpeed);
        myAnim.SetFloat("animSpeed", animSpeed);
        myAnim.SetFloat("ignite", ignite);
        myAnim.SetFloat("angle", trueAngle);
        myAnim.SetBool("running", running);
        myAnim.SetInteger("armsInstance", armsInstance);
        myAnim.SetBool("left", left);
        myAnim.SetBool("tired", tired);

    }

    void EndBeginningAnim()
    {
        GameEvents.EndBeginningAnim(currentAction);
    }

    void EndDigging()
    {
        GameEvents.EndDigging();
    }

    Animator GetAnimator()
    {
        return myAnim;
    }

    public void PlayCurrentInteractionParticle()
    {
        GameEvents.OnPlayCurrentParticleFirer();
    }

    #endregion

    #region  MOVEMENT_CONTROLS
    /// <summary>
    /// Reads input, rotates toward the input direction seen from the camera, then sets horizontal
    /// velocity from tempSpeed, keeping vertical velocity so gravity still acts.
    /// </summary>
    void Move()
    {
        if (!controlsOn) return;

        curretnAngle = mainCamera.transform.TransformDirection(new Vector3(transform.forward.x, 0, transform.forward.z));

        // Uses the acceleration left by the previous step to choose walk or run arms.
        if (acceleration < 1)
        {
            running = false;
            armsInstance = 0;
        }
        else
        {
            running = true;
            armsInstance = 1;
        }

        // InputController is read first; VerifySensitivity falls back to Unity's own axes where
        // these read exactly 0.
        verticalAxis = InputController.GetAxis(1);
        horizontalAxis = InputController.GetAxis(0);

        tempDir = Vector3.zero;

        if (VerifySensitivity())
        {
            tempDir = new Vector3(horizontalAxis, 0, verticalAxis).normalized;
        }
        if (tempDir != Vector3.zero)
        {
            direction = tempDir;
        }
        else
        {
            direction = Vector3.zero;
        }

        // The input turns from camera space into world space, and y is dropped so camera pitch
        // does not tilt the heading.
        Vector3 result = mainCamera.transform.TransformDirection(direction);

        result.y = 0;

        Vector3 currentDir = new Vector3(this.transform.forward.x, 0, this.transform.forward.z).normalized;

        trueAngle = AngleSigned(currentDir, result, Vector3.up * 1);

        // Either 0 or 1, because direction is either normalized or zero; it only gates the
        // branches below.
        float speed = direction.magnitude;

        // Rotate Player
        Vector3 newDir = Vector3.RotateTowards(transform.forward, result,
            Time.fixedDeltaTime * rotateTorwardSpeed, 0f);

        transform.rotation = Quaternion.LookRotation(newDir);

        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out hit, minDistanceToStop, wallsLayer))
        {
            // Angle between the vector from the hit point back to the player and the wall normal.
            // Walking straight into a wall gives about 0°, which is under 30°, so the player
            // stops; a glancing 60° approach keeps moving.
            float hitAngle = Vector3.Angle(transform.position - hit.point, hit.normal);
            if (hitAngle < minAngleToStop)
            {
                speed = 0f;
            }
        }

        if (speed > 0)
        {
            // Direction times PlayerData's global multiplier; tempSpeed scales it below.
            Vector3 initialVelocity = transform.forward.normalized * PlayerData.instance.globalSpeed;
            //ANIMATION SPEED
            if (VerifyAcceleration())
            {
                isMoving = true;

                if (acceleration < 1)
                {
                    // Ramp phase: with acceleration 0.5 and a cap of 3.1, speed is 1.55.
                    tempSpeed = acceleration * maximumRunSpeed;
                }
                else
                {
                    // At full acceleration, the larger of the run cap and CalculateSpeed wins.
                    // Walking at 0° gives max(3.1, 1.5) = 3.1; running gives 1.5 × 3.1 = 4.65.
                    tempSpeed = Mathf.Max(acceleration * maximumRunSpeed, CalculateSpeed(Mathf.Abs(trueAngle)));
                    running = true;
                }

                initialVelocity *= tempSpeed;

                initialVelocity.y = myBody.velocity.y;

                myBody.velocity = initialVelocity;
            }
            else
            {
                // While still igniting, velocity is not assigned and tempSpeed only decays.
                tempSpeed -= (Time.fixedDeltaTime * decelarationRate);
                if (tempSpeed < 0) tempSpeed = 0f;
            }
        }
        else
        {
            isMoving = false;

            // Releasing input resets the warm-up, so the next press starts igniting from 0.
            ignite = 0;
            acceleration = 0;
            tempSpeed -= (Time.fixedDeltaTime * decelarationRate);
            if (tempSpeed < 0) tempSpeed = 0f;
            myBody.velocity = new Vector3(0, myBody.velocity.y, 0);
        }
    }

    /// <summary>
    /// Sets left from the signed angle between direction and world forward. Input (-1,0,0) gives
    /// +90°, so left is true; (1,0,0) gives -90°, so left is false.
    /// </summary>
    void SetTurnAngle()
    {
        float turnAngle = AngleSigned(direction, Vector3.forward, Vector3.up);
        if (turnAngle > 0)
        {
            left = true;
        }
        else
        {
            left = false;
        }
    }

    #endregion

    /// <summary>
    /// Ignite rises by igniteSpeed per second; only at 1 does acceleration rise, by
    /// accelerationSpeed per second. With 3 and 1 and a 0.02 s step, ignite fills in 17 steps
    /// (about 0.33 s) and acceleration in 50 steps (1 s). Until ignite is full it returns false and
    /// holds acceleration at 0.
    /// </summary>
    bool VerifyAcceleration()
    {
        ignite = Mathf.Clamp01(ignite + Time.fixedDeltaTime * igniteSpeed);
        // Exact comparison works because Clamp01 returns exactly 1 once the sum reaches or passes
        // 1.
        if (ignite == 1)
        {
            acceleration = Mathf.Clamp01(acceleration += Time.fixedDeltaTime * accelerationSpeed);
            return true;
        }
        acceleration = 0;
        return false;
    }

    /// <summary>
    /// Zeroes axis values in (0, 0.1) and (-0.1, 0): 0.05 becomes 0, while -0.3 is kept. A value of
    /// exactly 0 is replaced by Unity's Input axis, and that value is not dead-zoned. Returns true
    /// if either axis is non-zero.
    /// </summary>
    bool VerifySensitivity()
    {
        if (this.verticalAxis == 0f)
        {
            this.verticalAxis = Input.GetAxis("Vertical");
        }
        else if (this.verticalAxis < AXIS_MIN_SENSITIVITY && this.verticalAxis > 0)
        {
            this.verticalAxis = 0f;
        }
        else
        {
            if (this.verticalAxis > -0.1f && this.verticalAxis < 0)
            {
                this.verticalAxis = 0f;
            }
        }

        if (this.horizontalAxis == 0f)
        {
            this.horizontalAxis = Input.GetAxis("Horizontal");
        }
        else if (this.horizontalAxis < AXIS_MIN_SENSITIVITY && this.horizontalAxis > 0)
        {
            this.horizontalAxis = 0f;
        }
        else
        {
            if (this.horizontalAxis > -0.1f && this.horizontalAxis < 0)
            {
                this.horizontalAxis = 0f;
            }
        }
        return (this.verticalAxis != 0 || this.horizontalAxis != 0);
    }

    /// <summary>
    /// Adds the distance since the last call only when walk is true. previousPosition updates
    /// either way, so motion during a non-walk call is discarded. Fatigue gets 0 in that case, plus
    /// the run flag.
    /// </summary>
    void CalculateDistanceWalked(bool walk)
    {
        float dist = 0f;
        if (walk)
        {
            dist = (this.transform.localPosition - previousPosition).magnitude;
            distWalked += dist;
        }

        previousPosition = this.transform.localPosition;

        GameEvents.UpdateFadigueStat(dist, run);
    }

    /// <summary>
    /// Turning off outside an action also runs Stop(false). Stop briefly turns controls back on,
    /// and the final assignment here turns them off again. During an action only tempSpeed is
    /// cleared.
    /// </summary>
    public void SetControlOnOff(bool value)
    {
        if (!value)
        {
            if (!doingAction)
            {
                Stop(false);
            }
            tempSpeed = 0;
        }
        controlsOn = value;
    }

    /// <summary>
    /// With the default argument, controls end up on; callers such as DoAction turn them off
    /// afterwards.
    /// </summary>
    public void Stop(bool controlsOff = false)
    {
        SetControlOnOff(!controlsOff);
        tempSpeed = 0;

        acceleration = 0;
        ignite = 0;

        myBody.velocity = new Vector3(0, myBody.velocity.y, 0);
        myAnim.CrossFade("Idle", 0.25f);

        Animate();
    }

    /// <summary>
    /// The &amp;&amp; checks bind tighter than ||: running needs either a joystick with Run held,
    /// or LeftShift with IsAbleToRun. Speed is maximumWalkSpeed scaled down linearly by angle:
    /// running at 90° gives 1.5 × 0.5 × 3.1 = 2.325. It clears running, and Move sets it again.
    /// </summary>
    float CalculateSpeed(float angle)
    {
        float forceRun = 1f;

        running = false;

        if (InputController.HasJoystick() && InputController.GetKey(ButtonMappingBase.Buttons.Run) ||
            Input.GetKey(KeyCode.LeftShift) && PlayerData.instance.IsAbleToRun())
        {
            forceRun = maximumRunSpeed;
            run = true;
        }
        else
        {
            run = false;
        }

        tempSpeed = maximumWalkSpeed * ((180 - angle) / 180) * forceRun;

        return tempSpeed;
    }

    float GetRelativeSpeed()
    {
        return acceleration;
    }

    float GetTempSpeed()
    {
        // Also mirrors the value into the public velocity field.
        velocity = tempSpeed;
        return tempSpeed;
    }
    /// <summary>
    /// atan2 of the cross product along n and the dot product gives -180 to 180 degrees; with n up,
    /// turning from forward (0,0,1) to right (1,0,0) gives +90.
    /// </summary>
    static float AngleSigned(Vector3 v1, Vector3 v2, Vector3 n)
    {
        return Mathf.Atan2(
            Vector3.Dot(n, Vector3.Cross(v1, v2)),
            Vector3.Dot(v1, v2)) * Mathf.Rad2Deg;
    }

    public bool IsMoving()
    {
        return isMoving;
    }
    #region GameEvents

    void ValidateState(GameManager.States state)
    {
    }

    void SetThisForSave(bool autoSave = false)
    {
        // Saves a position lifted 0.01 units; Awake restores it and snaps it to the ground again.
        SaveLoadManager.SetPlayerPosition(this.transform.position + Vector3.up * 0.01f);
    }
    /// <summary>
    /// Moves the player, sets its yaw, then re-snaps it to the ground.
    /// </summary>
    void SetPosAndRotation(Vector3 posToBeSet, float rotationToBeSet)
    {
        this.transform.position = posToBeSet;

        this.transform.rotation = Quaternion.Euler(new Vector3(this.transform.rotation.x, rotationToBeSet, this.transform.rotation.z));

        utilsGroundPlacer.Place();
    }

    void ResetAction()
    {
        // Restarts the current layer-0 state from time 0.
        myAnim.Play(myAnim.GetCurrentAnimatorStateInfo(0).shortNameHash, -1, 0f);
    }

    void PlayActionSound()
    {

        if (currentAction == ActionType.ACTION_CUT)
        {
            SoundManager.instance.PlayRandom(SoundManager.RandomFxIndexes.CUT, this.transform.position);
        }
        else if (currentAction == ActionType.ACTION_DIG)
        {
            SoundManager.instance.PlayRandom(SoundManager.RandomFxIndexes.DIG, this.transform.position);
        }
        // Runs for every action; only the cut and dig actions also play a sound first.
        EndCollect();
    }

    void GetCurrentAnimationDuration(float duration = 1f)
    {
        // Logs the first clip on layer 0 and raises StartPlayingAnim with the given duration.
        var clips = myAnim.GetCurrentAnimatorClipInfo(0);
        Debug.Log("GetCurrentAnimationDuration " + duration + " " + clips[0].clip.name);
        GameEvents.StartPlayingAnim(duration);
    }

    void DoSearchLoop()
    {
        // Only while an action is active: opens the chest, switches to the looping search action
        // and the Chest state.
        if (currentAction != ActionType.NONE)
        {
            GameEvents.OpenChest();
            currentAction = ActionType.ACTION_SEARCH_LOOP;
            GameManager.instance.SetState(GameManager.States.Chest);
            myAnim.SetInteger("action", (int)currentAction);
        }
    }

    public void Pray()
    {
        GameEvents.SetActiveSaveSpot();
    }


    public void ChangeAction(ActionType act)
    {
        currentAction = act;
        myAnim.SetInteger("action", (int)currentAction);
    }

    public void PlayActionSfx(string sfxName)
    {
        // Matching ignores case; other names play nothing.
        switch (sfxName.ToLower())
        {
            case "enxada":
                AudioController.PlayRandomSfx("cicera_enxada");
                break;
            case "facao":
                AudioController.PlayRandomSfx("cicera_facao");
                break;
        }
    }

    /// <summary>
    /// Stop runs first to clear speed and cross-fade to Idle, and then the action is set.
    /// doingAction is raised before SetControlOnOff(false), so that call does not run Stop a second
    /// time.
    /// </summary>
    void DoAction(ActionType act, Transform target = null, GameManager.States state = GameManager.States.DoingAction)
    {
        Stop();

        myAnim.SetInteger("action", (int)act);

        doingAction = true;
        currentAction = act;
        SetControlOnOff(false);
        GameManager.instance.SetState(state);
        if (target != null)
        {
            // Kills running tweens without completing them, then turns over 1 s toward the target
            // at the player's own height, so it never pitches.
            this.transform.DOKill(false);
            this.transform.DOLookAt(new Vector3(target.position.x, this.transform.position.y, target.position.z), 1f, AxisConstraint.None);
        }
    }

    void CraftingSFX()
    {
        GameEvents.StartCraftingPlacementAnim();
    }

    public void SetChangeAnim(int value)
    {
        // Any non-zero value sets the flag.
        if (value == 0)
        {
            changeAnim = false;
        }
        else
        {
            changeAnim = true;
        }
        myAnim.SetBool("changeAnim", changeAnim);
    }

    public void SetAnimatorBool(string name, bool value)
    {
        myAnim.SetBool(name, value);
    }

    void ShowGrindSmoke(int value)
    {
        if (value == 0)
        {
            grindSmokeObj.SetActive(false);
        }
        else
        {
            grindSmokeObj.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the hoe on the back and notifies the tooltip, even when no back mesh is assigned.
    /// </summary>
    public void EnableHoe()
    {
        if (hoeBack != null)
        {
            hoeBack.SetActive(true);
            hoeRopeBack.SetActive(true);
        }
        ToolTipSystem.instance.NotifyToolTip("enxada", false);
    }

    public void EnableKnife()
    {
        if (knifeBelt != null)
        {
            knifeBelt.SetActive(true);
            knifeSwordBelt.SetActive(true);
        }
        ToolTipSystem.instance.NotifyToolTip("facao", false);
    }

    void UnequipHoe()
    {
        if (hoeBack != null)
        {
            hoeBack.SetActive(true);
        }
        hoeHand.SetActive(false);
    }

    /// <summary>
    /// Moves the hoe from back to hand only while an action is active; EquipKnife does the same for
    /// the knife.
    /// </summary>
    void EquipHoe()
    {
        if (currentAction != ActionType.NONE)
        {
            hoeHand.SetActive(true);

            if (hoeBack != null)
            {
                hoeBack.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Puts any tool still in hand back on the belt or back.
    /// </summary>
    public void DisableEquipIdle()
    {
        if (knifeHand.activeSelf)
        {
            knifeHand.SetActive(false);
            knifeBelt.SetActive(true);
        }

        if (hoeHand.activeSelf)
        {
            hoeHand.SetActive(false);
            hoeBack.SetActive(true);
        }
    }

    /// <summary>
    /// Kinematic body and disabled collider are switched together; EnableCollider reverses both.
    /// </summary>
    public void DisableCollider()
    {
        myBody.isKinematic = true;
        myCollider.enabled = false;
    }

    public void EnableCollider()
    {
        myBody.isKinematic = false;
        myCollider.enabled = true;
    }

    /// <summary>
    /// The belt and rope holders are always shown; only the tools follow the flags.
    /// </summary>
    public void ShowEquips(bool showHoe, bool showKnife)
    {
        knifeBelt.SetActive(showKnife);
        hoeBack.SetActive(showHoe);
        knifeSwordBelt.SetActive(true);
        hoeRopeBack.SetActive(true);
    }

    public void UnequipKnife()
    {
        knifeBelt.SetActive(true);
        knifeHand.SetActive(false);
    }

    void EquipKnife()
    {
        if (currentAction != ActionType.NONE)
        {
            knifeHand.SetActive(true);
            knifeBelt.SetActive(false);
        }
    }

    public void SetTired(bool value)
    {
        // Runs only on a change. Becoming tired plays the fatigue sound and drops the run cap, for
        // example from 3.1 to 1.2; recovering restores the initial cap and discards any F6 editor
        // value.
        if (value != tired)
        {
            tired = value;
            if (tired)
            {
                AudioController.PlayRandomSfx("fadiga");
            }
            maximumRunSpeed = tired ? tiredRunSpeed : initialMaximumRunSpeed;
        }
    }

    #endregion

    #region animator commands
    /// <summary>
    /// Always turns controls on and sets the state, hides grind smoke, and raises no end event.
    /// </summary>
    public void StopAction(GameManager.States state = GameManager.States.Playing)
    {
        if (grindSmokeObj != null)
        {
            grindSmokeObj.SetActive(false);
        }

        myAnim.SetInteger("action", 0);
        doingAction = false;
        
        SetControlOnOff(true);
        currentAction = ActionType.NONE;
        GameManager.instance.SetState(state);
    }

    public void EndAction(GameManager.States state = GameManager.States.Playing)
    {
        myAnim.SetInteger("action", 0);
        doingAction = false;
        // Keeps the finished action so GameEvents.EndAction receives it after currentAction is
        // cleared.
        ActionType endedAction = currentAction;
        currentAction = ActionType.NONE;
        // While a collectable notification is shown, controls and state are left as they are.
        if(GameManager.instance.GetState() != GameManager.States.COLLECTABLE_NOTIFICATION)
        {
            SetControlOnOff(true);
            GameManager.instance.SetState(state);
        }

        GameEvents.EndAction(endedAction);
    }

    public void SetEquipesVisiblity(bool value) 
    { 
        // Toggles renderers only; the GameObjects stay active.
        foreach(MeshRenderer equip in equipsMeshes)
        {
            equip.enabled = value;
        }
    }

    void SetEquipmentsVisibilityIdle()
    {
        // With no Animator action, owned tools show on back and belt (index 0 is the hoe, 1 the
        // knife); during an action only the tools are hidden and the holders stay.
        if (myAnim.GetInteger("action") == 0)
        {
            if (EquipsManager.instance.IsEquipEnabled(0))
            {
                hoeBack.SetActive(true);
                hoeRopeBack.SetActive(true);
            }
            if (EquipsManager.instance.IsEquipEnabled(1))
            {
                knifeBelt.SetActive(true);
                knifeSwordBelt.SetActive(true);
            }
        }
        else
        {
            if (EquipsManager.instance.IsEquipEnabled(0))
            {
                hoeBack.SetActive(false);
            }

            if (EquipsManager.instance.IsEquipEnabled(1))
            {
                knifeBelt.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Clears the action flags and raises EndCut, leaving the Animator action, controls and game
    /// state untouched.
    /// </summary>
    public void EndCut(GameManager.States state = GameManager.States.Playing)
    {
        doingAction = false;
        currentAction = ActionType.NONE;
        GameEvents.EndCut();
    }

    public void SetAnimationToIdle(float crossfade = 0f)
    {
        myAnim.CrossFade("Idle", crossfade);
    }

    public void SetAridityAnimation(int aridityLevel)
    {
        myAnim.SetInteger("AridityLevel", aridityLevel);
    }

    void FinishCurrentAction()
    {
        Debug.Log("FinishCurrentAction");
        myAnim.SetInteger("action", 0);
    }

    static bool IsDoingAction()
    {
        return doingAction;
    }

    /// <summary>
    /// Stop re-enables controls, so they are turned off again after the movement value is set;
    /// EndMovement clears it and restores control.
    /// </summary>
    void DoMovement(int mov)
    {
        Stop();
        myAnim.SetInteger("movement", mov);
        SetControlOnOff(false);
    }

    void EndMovement()
    {
        myAnim.SetInteger("movement", 0);
        SetControlOnOff(true);
    }

    void PlayFxOnAction(SoundManager.FxIndexes fx)
    {
        SoundManager.instance.PlaySFX(fx, this.transform.position);
    }

    void PlayRandomFxOnAction(SoundManager.RandomFxIndexes rfx)
    {
        SoundManager.instance.PlayRandom(rfx, this.transform.position);
    }

    public void SetStepSound(StepType s)
    {
        stepType = s;
    }

    void PlayFootStep()
    {
        // Picks the sound from the ground texture under the player. Only Bush uses the grass
        // sound; every other type, including the default, uses the ground sound.
        stepType = (StepType)GroundTexRetriever.instance.GetMaxTexture();
        switch (stepType)
        {
            case StepType.Clay:
                SoundManager.instance.PlayRandom(SoundManager.RandomFxIndexes.FOOTSTEP_GROUND);
                break;
            case StepType.Ground:
                SoundManager.instance.PlayRandom(SoundManager.RandomFxIndexes.FOOTSTEP_GROUND);
                break;
            case StepType.Grass:
                SoundManager.instance.PlayRandom(SoundManager.RandomFxIndexes.FOOTSTEP_GROUND);
                break;
            case StepType.Bush:
                SoundManager.instance.PlayRandom(SoundManager.RandomFxIndexes.FOOTSTEP_GRASS);
                break;
            case StepType.Mud:
                SoundManager.instance.PlayRandom(SoundManager.RandomFxIndexes.FOOTSTEP_GROUND);
                break;
            case StepType.Sand:
                SoundManager.instance.PlayRandom(SoundManager.RandomFxIndexes.FOOTSTEP_GROUND);
                break;
            case StepType.Gravel:
                SoundManager.instance.PlayRandom(SoundManager.RandomFxIndexes.FOOTSTEP_GROUND);
                break;
            case StepType.Stone:
                SoundManager.instance.PlayRandom(SoundManager.RandomFxIndexes.FOOTSTEP_GROUND);
                break;
            default:
                SoundManager.instance.PlayRandom(SoundManager.RandomFxIndexes.FOOTSTEP_GROUND);
                break;
        }
        if(stepSmoke != null)
        {
            stepSmoke.Play();
        }
    }

    public void EndOfAnimation(string animationName)
    {
        // Each completed loop counts up; with idleLoop 5, the fifth completion fires Distraction
        // and restarts the count.
        switch (animationName)
        {
            case "Idle":
                idleLoopCount++;
                if (idleLoopCount >= idleLoop)
                {
                    idleLoopCount = 0;
                    myAnim.SetTrigger("Distraction");
                }
                break;
            case "Idle-heat":
                idleHeatLoopCount++;
                if (idleHeatLoopCount >= idleHeatLoop)
                {
                    idleHeatLoopCount = 0;
                    myAnim.SetTrigger("Distraction");
                }
                break;
        }
    }

    public void PlayCraftParticle(int index = 0)
    {
        PlacementEventManager.instance.cursor.PlayCraftParticle(index);
    }

    void EndCollect()
    {
        GameEvents.CollectItem(InteractBox.instance.GetCurrentInteractable());
    }

    public void DieAnimationEventComplete()
    {
        // lastDie 0 starts the starvation death sequence and 1 the dehydration one; any other
        // value starts none.
        if (PlayerData.instance.lastDie == 0)
        {
            DeathMenu.instance.InitDeathSequence(DeathMenu.DeathType.STARVATION);
        }
        else if (PlayerData.instance.lastDie == 1)
        {
            DeathMenu.instance.InitDeathSequence(DeathMenu.DeathType.DEHYDRATATION);
        }
    }
    #endregion

    #region DEBUG_LINES

    /// <summary>
    /// Draws the facing ray and the turnAngle vector from one unit above the pivot.
    /// </summary>
    void DebugLines()
    {
        Debug.DrawRay(this.transform.position + Vector3.up, this.transform.forward, Color.yellow);
        Debug.DrawRay(this.transform.position + Vector3.up, turnAngle, Color.blue);
    }

    #endregion

}
