/*
 * Keeps a third-person camera orbiting a target at a fixed radius while avoiding walls and staying
 * above the ground, with an orbit driven by joystick, keys or mouse. In follow mode each physics
 * step runs in this order: read input and orbit the transform, rebuild the base point from the new
 * direction, adjust it for side and back walls, lift it above the ground, then ease toward it and
 * turn to face the target. Mouse yaw and pitch are applied in LateUpdate and feed the same
 * xRotation value that later sets the orbit's height and radius. Dialogue mode allows only a
 * bounded horizontal orbit, and cinematic mode skips all positioning in FixedUpdate. Mode changes,
 * control toggles, settings reloads and saving arrive through game events subscribed while the
 * component is enabled.
 */
using DG.Tweening;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// CONTROLA A CÂMERA DO JOGO
/// </summary>
public class CameraControlBradenor : MonoBehaviour
{
    //REFERENCIAS
    public static CameraControlBradenor instance = null;
    public Camera cameraRef;
    public VignetteAndChromaticAberration vignete;
    public ColorCorrectionCurves collorCorrection;

    public PlayerBalance playerBalance;

    //CONTROLADOR DE ESTADO - MODOS
    public enum Modes { FOLLOW_TARGET, CINEMATIC, DIALOGUE };
    public Modes mode;

    //LAYERS
    public LayerMask groundLayer;
    public LayerMask wallsLayer;

    //SUAVIZADOR DE POSIÇÃO
    public bool smoothMove = true;
    /// <summary>
    /// Multiplies the per-step Lerp factor for both position and rotation. DelayedCameraSetup
    /// overwrites it from the balance settings.
    /// </summary>
    public float smoothMaxSpeed = 1f;
    private float smoothCurrentSpeed = 0f;

    //rotação da camera
    public float rotationThreshold = 45f;
    public float angleToStartRotate = 85f;

    //Alvos da camera
    public Transform target;
    /// <summary>
    /// A point baseDistance from the target along the flattened target-to-camera direction, plus
    /// targetOffset. It is the destination when no side wall is hit.
    /// </summary>
    private Vector3 basePosition;
    public Vector3 targetOffset;

    /// <summary>
    /// Orbit radius. It is also the length of the back-wall ray in CalcBackPosition.
    /// </summary>
    public float baseDistance = 1f;

    /// <summary>
    /// Length of a final horizontal push away from the target that is added to every computed
    /// position.
    /// </summary>
    public float targetZThreshold = 0.1f;
    public Vector3 targetZThresholdOffset;


    /// <summary>
    /// Minimum height kept above the ground hit stored in collisionPoint.
    /// </summary>
    public float groundWallDistance = 0.25f;

    //EXAGERADOR DE CORRIDA
    public Vector3 maxRunOffset;
    private Vector3 runOffset;

    //PONTO ESQUERDO E DIREITO
    public Transform leftPoint;
    public Transform rightPoint;
    public Transform backPoint;
    public Transform heightPoint;
    /// <summary>
    /// Length of the left and right wall rays, and the distance kept from a single side hit.
    /// </summary>
    public float rayDist = 0.5f;

    //LOOK AT TARGET
    public Transform lookAtCenter;
    public Transform lookAtLeft;
    public Transform lookAtRight;

    /// <summary>
    /// Moved every physics step to target plus targetOffset, so other objects can aim at it.
    /// </summary>
    public Transform targetPosWithOffsetTrans; //Novo ponto para servir de lookAt
    /// <summary>
    /// Marks the point 0.3 units from the target toward a back-wall hit.
    /// </summary>
    public Transform minimumPointTrans;

    /// <summary>
    /// Ground hit kept between steps. GetMinmumPoint reads its height before CalcHeight refreshes
    /// it in the same step, so the clamp uses the previous step's hit.
    /// </summary>
    private RaycastHit collisionPoint;
    private Ray ray;

    //RAYCAST DA ESQUERDA
    private Ray rayL;
    private RaycastHit collisionPointL;

    //RAYCAST DA DIREITA
    private Ray rayR;
    private RaycastHit collisionPointR;

    private Ray rayB;
    private RaycastHit collisionPointB;

    //DEBUG LINES
    public Transform targetPointTrans;

    //VERTICAL VARIATION SPEED
    public float verticalVariationSpeed = 0.1f;

    /// <summary>
    /// Public flags that mirror the results of the latest height, left, right and back raycasts.
    /// </summary>
    public bool heightCollision = false;
    public bool leftCollision = false;
    public bool rightCollision = false;
    public bool backCollision = false;
    public bool debugLines = false;

    //Vertical and Horizontal rotation by mouse
    public float xRotation;
    /// <summary>
    /// xRotation divided by 180, so in [-1, 1]. VerifyInputs scales it by 1.5 when a mouse is
    /// present, and it sets the orbit radius and height.
    /// </summary>
    float xRotationNormalized;
    float lastxRotationNormalized;
    public float yRotation;
    private Vector3 destination;

    //##Smooths de aproximação e orbita
    //vertical
    public float vAproximationSmooth = 10f;
    public float vOrbitSmoothRotating = 150f;
    public float hOrbitSmoothRotating = 150f;
    public float defaultVOrbitSmooth = 90f;
    public float defaultHOrbitSmooth = 45f;
    public float minAxisValueToRotate = 0.25f;
    //mouse
    public float mouseHSensivity = 1f;
    public float mouseVSensivity = 1.1f;

    //X
    public float maxXRotation = 10f;
    public float minXRotation = -20f;
    public float defaultMinXRotation = -20f;
    public float rotatingMinXRotation = -80f;

    //Y rotation
    public float maxYRotation = 180f;
    public float minYRotation = -180f;

    /// <summary>
    /// Bases of the exponential response curves: xAcell = xSmooth^|hAxis| - 1. With 180, half tilt
    /// gives about 12.4 and full tilt gives 179.
    /// </summary>
    public float xSmooth = 180f;
    public float ySmooth = 180f;

    /// <summary>
    /// Gates stick orbit and pitch. Awake turns it off, and only SetControlsOnOff turns it back on.
    /// </summary>
    private bool controls = true;

    //Back collision
    public bool isRotating = false;
    private Vector3 backPosition;

    //Valor dos eixos do joystick de rotation
    public float hAxis = 0f;
    public float vAxis = 0f;
    public const float DEFAULT_CAMERA_X_SENSITIVITY = 1f;
    public const float DEFAULT_CAMERA_Y_SENSITIVITY = 1.15f;
    public const float DEFAULT_CAMERA_MOUSEX_SENSITIVITY = 4.5f;
    public const float DEFAULT_CAMERA_MOUSEY_SENSITIVITY = 8f;
    /// <summary>
    /// Bound, in either direction, on the yaw accumulated in cameraDialoguePitch during dialogue.
    /// </summary>
    [SerializeField] private float dialogueMaxRotation;
    [SerializeField] private float cameraDialogueSensibility = 0.7f;
    /// <summary>
    /// Running sum of the signed yaw steps taken in dialogue. It resets when dialogue mode starts.
    /// </summary>
    [SerializeField] private float cameraDialoguePitch = 0f;

    //Sqrt n dos smooths acima
    public float sqrtHOrbitSmoothRotating = 0f;
    public float sqrtVOrbitSmoothRotating = 0f;
    public float sqrtVAproximationSmooth = 0f;

    public float mouseRotationThreshold = 0.1f;

    //Impedir de uma aceleração na execução dos eixos do controle
    protected float keyboardAcelerationMultiplier;

    //Aceleração de rotação vertical (do controle)
    public float vRotationAceletarion = 0f;
    //Aceleração de rotação horizontal (do controle)
    public float hAxisPower = 3f;

    public float movementThreshold = 0.5f;

    /// <summary>
    /// Multipliers on the stick axes, loaded from saved settings.
    /// </summary>
    private int invertedYAxis = 1;
    private int invertedXAxis = 1;
    private float vInputSensibility = DEFAULT_CAMERA_Y_SENSITIVITY;

    public float horizontalSpeed = 0.9f;
    public float verticalSpeed = 0.9f;

    //CONTROLER DE ANGULO PARA REALIZAR ROTAÇÃO AUTOMÁTICA
    public float angleOfTurnAround = 0f;
    public bool isAdjusting = false;

    private Vector3 targetPosWithOffset;
    private Vector3 sameHeighAsTarget;

    /// <summary>
    /// Parallel arrays: entry i of m_layerIndexes gets culling distance m_layerDists[i]. Indexes
    /// must lie in 0..31.
    /// </summary>
    [SerializeField] private int[] m_layerDists;
    [SerializeField] private int[] m_layerIndexes;

    /// <summary>
    /// Hold acceleration for the horizontal stick: once it has been held past 0.9 long enough,
    /// hAxis grows by this rate per second, up to m_maximumAxisValue.
    /// </summary>
    [SerializeField] private float m_axisAcceleration = 0.8f;
    [SerializeField] private float m_maximumAxisValue= 1.2f;
    [SerializeField] private float m_minimumTimeToAccelerate = 0.5f;
    private float mouseX;
    private float mouseY;
    /// <summary>
    /// Seconds the horizontal axis has stayed beyond 0.9 while the player stands still.
    /// </summary>
    private float counterToAccelerate;
    private const float MINIMUM_AXIS_TO_ACCELERATE = 0.9f;

    //ROTATIONS
    public float xAcell = 0f;
    public float yAcell = 0f;

    //MINIMUM_HEIGH
    private const float heighRayLength = 20f;

    //FIX_MOUSE_ROTATION
    private bool positiveMouseAxisX = false, negativeMouseAxisY = false;

    private Vector3 lastTargetPositionBeforeMoving;
    private float hInputSensibility;
    private float pitch;

    private void Awake()
    {
        instance = this;
        GameManager.mainCameraController = this;

        // Falls back to scene objects named CameraTarget, then Player, when no target is assigned
        // in the inspector.
        if (target == null)
        {
            target = GameObject.Find("CameraTarget")?.transform;
        }

        if (target == null)
        {
            Debug.Log("nao encontrou o target");
            target = GameObject.Find("Player").transform;
        }
        LoadCameraSettings();

        ChangeLayerCullingDistances();

        // Orbit input stays off until a controls event switches it on.
        controls = false;

        if (cameraRef == null)
        {
            cameraRef = GetComponent<Camera>();
        }
    }

    // Use this for initialization
    void Start()
    {
        // Cached so CalculateVRotationSpeed and CalculateVAproximationSpeed can use the roots as
        // bases.
        sqrtHOrbitSmoothRotating = Mathf.Sqrt(hOrbitSmoothRotating);
        sqrtVOrbitSmoothRotating = Mathf.Sqrt(vOrbitSmoothRotating);
        sqrtVAproximationSmooth = Mathf.Sqrt(vAproximationSmooth);
        // The saved position and yaw are restored only for a continued game.
        if(!SaveLoadManager.IsCurrentGameNew())
        LoadPosition();

        if (playerBalance != null)
        {
            // Applies the joystick or keyboard balance settings a tenth of a second later.
            Invoke("DelayedCameraSetup", 0.1f);
        }

    }

    private void FixedUpdate()
    {
        // The camera's horizontal position at the height of target plus offset. The direction from
        // targetPosWithOffset to it is the flat line toward the camera, used by the back ray and
        // the final push.
        sameHeighAsTarget = new Vector3(transform.position.x, target.position.y + targetOffset.y, transform.position.z);
       
        targetPosWithOffset = target.position + targetOffset;
        targetPosWithOffsetTrans.position = targetPosWithOffset;

        if (debugLines)
        {
            DebugLines();
        }

        // VerifyInputs must run before CalcBasePosition, because its RotateAround moves the camera
        // and the base point is built from the camera's new direction.
        switch (mode)
        {
            case Modes.FOLLOW_TARGET:
                VerifyInputs();
                CalcBasePosition();

                CalcRunOffset();

                // select the point furthest round the 'sphere' that's out of bounds
                Vector3 minPoint = GetMinmumPoint();
                // Runs after GetMinmumPoint, so the ground height found here applies on the next
                // step.
                CalcHeight();

                Vector3 newPosition = minPoint + runOffset;

                // A gap over 2 units snaps at once. Otherwise, with a 0.02 s step and
                // smoothMaxSpeed 1, the camera covers 2% of the gap per step.
                if (smoothMove)
                {
                    //Se a distancia até o novo ponto for maior que algum valor, ele move a camera instântaneamente
                    if (Vector3.Distance(transform.position, newPosition) > 2f)
                    {
                        transform.position = newPosition;
                    }
                    else
                    {
                        // The Lerp factor is not clamped, so a product of 1 or more lands on
                        // newPosition directly.
                        transform.position = Vector3.Lerp(transform.position, newPosition, Time.fixedDeltaTime * smoothMaxSpeed);
                    }
                }
                else
                {
                    transform.position = newPosition;
                }

                LookAtTarget();

                // Signed yaw from the target's forward to the camera's forward. isAdjusting clears
                // once they are within 1°.
                angleOfTurnAround = AngleSigned(target.forward, transform.forward, Vector3.up);

                if (Mathf.Abs(angleOfTurnAround) < 1f)
                {
                    isAdjusting = false;
                }

                break;

            case Modes.DIALOGUE:
                // In dialogue only the RotateAround inside VerifyInputsDialogue moves the camera.
                // The base point is rebuilt but not applied.
                VerifyInputsDialogue();
                CalcBasePosition();
                break;

            case Modes.CINEMATIC:
                break;
        }
    }

    private void LateUpdate()
    {
        // Mouse orbit runs every frame in Playing or Placement whatever the mode, but only without
        // a joystick.
        if (IsInWrongGameState()) return;

        if (!InputController.HasJoystick())
        {
            MouseMovement();
        }
    }

    void DelayedCameraSetup()
    {
        // The joystick check decides which balance profile sets the smoothing and field of view.
        PlayerBalance.Settings settings = InputController.HasJoystick() ? playerBalance.JoystickSettings : playerBalance.KeyboardSettings;
        smoothMaxSpeed = settings.cameraSmoothMaxSpeed;
        cameraRef.fieldOfView = settings.fieldOfView;
    }

    public void SetPosition(Vector3 pos)
    {
        transform.position = pos;
    }

    public void LookAt(Vector3 pos)
    {
        transform.LookAt(pos);
    }

    private void ChangeLayerCullingDistances()
    {
        if (m_layerIndexes.Length > 0)
        {
            if (m_layerIndexes.Length == m_layerDists.Length)
            {
                Camera myCam = GetComponent<Camera>();
                // One slot per Unity layer. Layers not listed stay 0, which Unity treats as
                // culling at the far clip plane. Arrays of unequal length only log and leave
                // culling untouched.
                float[] dists = new float[32];

                for (int i = 0; i < m_layerIndexes.Length; i++)
                {
                    dists[m_layerIndexes[i]] = m_layerDists[i];
                }

                myCam.layerCullDistances = dists;
            }
            else
            {
                Debug.Log("Arrays must be the same size.");
            }
        }
    }

    private void LoadCameraSettings() 
    {
        // Also bound to OnChangeCameraSettings, so changed options take effect without a reload.
        invertedYAxis = SaveLoadManager.LoadInvertedYAxis();
        invertedXAxis = SaveLoadManager.LoadInvertedXAxis();
        hInputSensibility = SaveLoadManager.LoadCameraXSensitivity();
        vInputSensibility = SaveLoadManager.LoadCameraYSensitivity();
    }

    private bool VerifyMovementThreshold()
    {
        if (Vector3.Distance(lastTargetPositionBeforeMoving, target.position) >= movementThreshold)
        {
            lastTargetPositionBeforeMoving = target.position;
            return true;
        }
        else  
            return false;
        
    }

    private bool IsInWrongGameState()
    {
        return GameManager.instance.state != GameManager.States.Playing
            && GameManager.instance.state != GameManager.States.Placement;
    }

    private void MouseMovement()
    {
        // Yaw is applied at once around the target's position about world up. Zero deltas are
        // skipped so RotateAround is not called.
        mouseX = Input.GetAxis("Mouse X");
        mouseY = Input.GetAxis("Mouse Y");

        // Esse if foi criado para que se nao tiver nenhum input, a camera nao va para os lados
        // porque a funcao RotateAround pedi, necessariamente, mandar os valores pros lados
        if (mouseX != 0)
            transform.RotateAround(target.position, Vector3.up, mouseX * mouseHSensivity);

        // Pitch accumulates in degrees. A delta of 2 with sensitivity 1.1 adds 2.2, clamped to
        // ±180.
        pitch = mouseY * mouseVSensivity;
        xRotation = Mathf.Clamp(xRotation + pitch, -180f, 180f);
        // VerifyInputs re-derives this from xRotation, with its mouse scaling, on the next physics
        // step.
        xRotationNormalized = xRotation / 180f;
    }

    public void ResetValuesForDialogue()
    {
        cameraDialoguePitch = 0f;
    }

    /// <summary>
    /// Seta o estado da câmera
    /// </summary>
    /// <param name="state"></param>
    public void ChangeState(Modes state)
    {
        mode = state;

        switch (mode)
        {
            case Modes.FOLLOW_TARGET:
                break;
            case Modes.DIALOGUE:
                // Resets the accumulated dialogue yaw, so each dialogue starts with the full
                // ±dialogueMaxRotation range.
                cameraDialoguePitch = 0;
                break;
            case Modes.CINEMATIC:
                break;
        }
    }

    public void VerifyInputsDialogue()
    {
        bool hasJoystick = InputController.HasJoystick();

        if (hasJoystick)
        {
            // Reads only the horizontal axis. Dialogue never changes pitch.
            hAxis = InputController.GetAxis((int)InputController.AxisControl.RightStickJoystick_Horizontal);
        }
        else
        {
            hAxis = Input.GetAxis("HorizontalCamera");
        }

        if (hAxis != 0)
        {
            isRotating = true;
        }
        else
        {
            isRotating = false;
        }

        // Inversion and the dialogue sensitivity of 0.7 apply, so full tilt gives 0.7 and xAcell =
        // 180^0.7 - 1 ≈ 36.9.
        hAxis = hAxis * invertedXAxis * cameraDialogueSensibility;

        if (hAxis != 0)
        {
            xAcell = Mathf.Pow(xSmooth, Mathf.Abs(hAxis)) - 1f;

            // Normalizing leaves (0, ±1, 0), so only the sign of hAxis picks the direction. The
            // ×30 below changes the axis length, not the angle.
            Vector3 normalizedAxis = new Vector3(0f, hAxis, 0f).normalized;

            if (xAcell > minAxisValueToRotate)
            {
                float newVal = Time.fixedDeltaTime * DEFAULT_CAMERA_X_SENSITIVITY * xAcell * normalizedAxis.y;
                // The step is added first and rolled back if the sum leaves the bound, so the
                // camera stops at the edge instead of passing it.
                cameraDialoguePitch += newVal;

                if (cameraDialoguePitch < dialogueMaxRotation && cameraDialoguePitch > dialogueMaxRotation * -1)
                {
                    // With a 0.02 s step and xAcell 36.9, each step turns about 0.74°.
                    transform.RotateAround(target.position, normalizedAxis * 30f, Time.fixedDeltaTime * DEFAULT_CAMERA_X_SENSITIVITY * xAcell);
                }
                else
                {
                    cameraDialoguePitch -= newVal;
                }
            }
        }
        else
            xAcell = 0f;

        // Pitch is forced to zero each dialogue step.
        xRotation = 0f;
        xRotationNormalized = xRotation / 180f;
    }

    /// <summary>
    /// Verifica se o ângulo da câmera em relação ao target é maior que o 
    /// parâmetro angleToStartRotate, para giralo automáticamente.
    /// </summary>
    /// <returns></returns>
    private bool CheckAnleOfTarget()
    {
        // Returns true when the camera faces at least angleToStartRotate degrees away from the
        // target's forward.
        Debug.Log(Vector3.Angle(target.forward, transform.forward));

        if (Vector3.Angle(target.forward, transform.forward) >= angleToStartRotate)
        {
            return true;
        }
       
        return false;
    }

    private bool AccelarateHAxis(float axis)
    {
        // Acceleration only happens while the player stands still. Returning false lets the caller
        // overwrite hAxis with the raw value.
        if (!PlayerControls.instance.IsMoving())
        {
            if (axis > MINIMUM_AXIS_TO_ACCELERATE || axis < -MINIMUM_AXIS_TO_ACCELERATE)
            {
                // Past 0.5 s held, each 0.02 s step adds 0.016 in hAxis's current sign, so from
                // 1.0 it reaches the 1.2 clamp in about 0.25 s.
                if (counterToAccelerate > m_minimumTimeToAccelerate)
                {
                    hAxis += m_axisAcceleration * Time.fixedDeltaTime * Mathf.Sign(hAxis);
                    hAxis = Mathf.Clamp(hAxis, m_maximumAxisValue * -1, m_maximumAxisValue);
                    return true;
                }
                // The counter grows while the axis stays beyond 0.9 and resets only when it falls
                // back.
                counterToAccelerate += Time.fixedDeltaTime;
                return false;
            }
            else
            {
                counterToAccelerate = 0f;
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    public void VerifyInputs()
    {
        // Outside Playing and Placement the axes keep their last values.
        if (GameManager.instance.state != GameManager.States.Playing
            && GameManager.instance.state != GameManager.States.Placement)
        {
            return;
        }

        bool hasJoystick = InputController.HasJoystick();

        if (hasJoystick)
        {
            // Joystick axes get inversion and saved sensitivity. Keyboard axes below are read raw.
            vAxis = InputController.GetAxis((int)InputController.AxisControl.RightStickJoystick_Vertical);
            vAxis = vAxis * invertedYAxis * vInputSensibility;

            float hAxisResult = InputController.GetAxis((int)InputController.AxisControl.RightStickJoystick_Horizontal);
            hAxisResult = hAxisResult * invertedXAxis * hInputSensibility;

            if (!AccelarateHAxis(hAxisResult))
            {
                hAxis = hAxisResult;
            }
        }
        else
        {
            // With a mouse and no joystick neither axis is read here. MouseMovement handles that
            // input.
            if (!Input.mousePresent)
            {
                vAxis = Input.GetAxis("VerticalCamera");

                float hAxisResult = Input.GetAxis("HorizontalCamera");

                if (!AccelarateHAxis(hAxisResult))
                {
                    hAxis = hAxisResult;
                }
            }
        }

        // Rotation suppresses the single-side wall push in GetMinmumPoint and shifts the back-wall
        // position.
        isRotating = (vAxis != 0 || hAxis != 0) ? true : false;

        if (hAxis != 0)
        {
            // For the rotation to happen, xAcell must exceed 0.25. With xSmooth 180 that means
            // |hAxis| above about 0.043.
            xAcell = Mathf.Pow(xSmooth, Mathf.Abs(hAxis)) - 1f;

            Vector3 normalizedAxis = new Vector3(0f, hAxis, 0f).normalized;

            // Degrees per step = 0.02 × hAxisPower 3 × xAcell. At hAxis 0.5 that is about 0.74°.
            if (controls && xAcell > minAxisValueToRotate)
            {
                transform.RotateAround(target.position, normalizedAxis, Time.fixedDeltaTime * hAxisPower * xAcell);
            }
        }
        else
            xAcell = 0f;

        // Mouse without joystick leaves pitch to MouseMovement, hence the empty branch.
        if (vAxis != 0 && controls)
        {
            if (Input.mousePresent && !hasJoystick)
            {
            }
            else
            {
                yAcell = Mathf.Pow(ySmooth, Mathf.Abs(vAxis)) - 1f;

                // Full tilt gives yAcell 179, adding about 4.97° of pitch per step.
                xRotation += vAxis * (yAcell / 180) * 5f;
                xRotation = Mathf.Clamp(xRotation, -180, 180);
            }
        }
        else if(PlayerControls.instance.IsMoving())
        {
            // With no vertical input while the player moves, pitch eases toward level: 0.2% per
            // 0.02 s step at speed 0.1.
            xRotation = Mathf.Lerp(xRotation, 0, Time.fixedDeltaTime * verticalVariationSpeed);
        }

        xRotationNormalized = xRotation / 180f;

        if (Input.mousePresent)
        {
            // Scaling lets the normalized value reach ±1.5. At +1.5 GetAroundVecDist returns 0.025
            // and GetAroundVecY returns -1.5.
            xRotationNormalized *= 1.5f;
        }
    }

    private void CalcBasePosition()
    {
        // The camera's offset from the target, flattened to the target's height, normalized and
        // scaled to baseDistance. Camera (3,5,4) around a target at the origin gives (0.6,0,0.8)
        // before the offset. A camera straight above the target gives a zero direction.
        basePosition = target.position + (new Vector3(transform.position.x, target.position.y, transform.position.z) - target.position).normalized * baseDistance;
        basePosition += targetOffset;
    }

    private bool CalcBackPosition()
    {
        // A horizontal ray from target plus offset toward the camera, as long as the orbit radius,
        // against walls only.
        rayB = new Ray(targetPosWithOffset, sameHeighAsTarget - targetPosWithOffset);

        if (Physics.Raycast(rayB, out collisionPointB, baseDistance, wallsLayer))
        {
            //Pontos de comparação e tal
            backPoint.position = collisionPointB.point;

            // The point 0.3 units from the target along the ray toward the hit.
            Vector3 minimumPos = targetPosWithOffset + (collisionPointB.point - targetPosWithOffset).normalized * 0.3f;
            minimumPointTrans.position = minimumPos;

            // The back position is never nearer than 0.3 units: a hit at 0.2 gives the 0.3 point,
            // while a hit at 0.7 gives the hit itself.
            if (Vector3.Distance(targetPosWithOffset, collisionPointB.point) < Vector3.Distance(targetPosWithOffset, minimumPos))
            {
                backPosition = minimumPos;
            }
            else
            {
                backPosition = collisionPointB.point;
            }

            return true;
        }
        else
        {
            return false;
        }
    }

    public void SetControlsOnOff(bool value)
    {
        // In Placement controls are forced on whatever value is passed.
        if (GameManager.instance.GetState() != GameManager.States.Placement)
        {
            controls = value;
        }
        else
        {
            controls = true;
        }
    }

    private void CalcRunOffset()
    {
        // Always zero, so newPosition in FixedUpdate equals minPoint.
        runOffset = Vector3.zero;
    }

    private void CalcHeight()
    {
        // Starts 10 units above the camera and casts 20 down, so ground from 10 above to 10 below
        // the camera is found.
        ray = new Ray(transform.position + Vector3.up * 10f, Vector3.down);

        // A miss leaves collisionPoint holding the last hit, which GetMinmumPoint still uses.
        if (Physics.Raycast(ray, out collisionPoint, heighRayLength, groundLayer))
        {
            heightCollision = true;
            heightPoint.position = collisionPoint.point;
        }
        else
        {
            heightCollision = false;
        }
    }

    private Vector3 GetMinmumPoint()
    {
        // Rays run from the camera toward the left and right marker transforms, each rayDist long.
        bool blocked_l = false, blocked_r = false;

        //Codifica pra gerar o ponto mais distante do target
        rayL = new Ray(transform.position, leftPoint.position - transform.position);
        rayR = new Ray(transform.position, rightPoint.position - transform.position);

        //Retorna se encontrou algum colider no caminho
        if (Physics.Raycast(rayL, out collisionPointL, rayDist, wallsLayer))
        {
            blocked_l = true;
            leftCollision = true;
        }
        else
        {
            leftCollision = false;
        }

        if (Physics.Raycast(rayR, out collisionPointR, rayDist, wallsLayer))
        {
            blocked_r = true;
            rightCollision = true;
        }
        else
        {
            rightCollision = false;
        }

        Vector3 dest, posRel;

        // Both sides hit: the midpoint between the walls. One side hit while not rotating: rayDist
        // back from that hit toward the camera, so a hit 0.3 away with rayDist 0.5 moves the
        // camera 0.2 further out.
        if (blocked_l && blocked_r)
        {
            dest = (collisionPointL.point + collisionPointR.point) / 2;
        }
        else if (blocked_l && !isRotating)
        {
            dest = (transform.position - collisionPointL.point).normalized * rayDist + collisionPointL.point;
        }
        else if (blocked_r && !isRotating)
        {
            dest = (transform.position - collisionPointR.point).normalized * rayDist + collisionPointR.point;
        }
        else
        {
            dest = basePosition;
        }

        // Whatever dest was chosen is projected back onto the orbit circle of radius baseDistance,
        // so the wall rules only change direction, not distance.
        posRel = (new Vector3(dest.x, target.position.y, dest.z) - target.position).normalized * baseDistance;
        posRel += targetOffset;

        // Pitch shrinks the radius and shifts height. At +0.5 the radius factor is 0.675 and the
        // height drops 0.5. At -0.5 the factor is 0.775 and the height rises 0.5.
        Vector3 aroundVec = posRel * GetAroundVecDist();
        aroundVec = new Vector3(aroundVec.x, posRel.y + GetAroundVecY(), aroundVec.z);
        posRel = aroundVec;

        posRel += target.position;

        //BACK COLLISION
        if (CalcBackPosition())
        {
            // A back-wall hit replaces x and z, pulling the camera in front of the wall.
            backCollision = true;
            if (isRotating)
            {
                // While rotating, the point slides along the camera's right against hAxis: 1 × 3 ×
                // 0.02 = 0.06 units per step.
                backPosition -= transform.right * hAxis * hAxisPower * Time.fixedDeltaTime;
            }

            posRel.x = backPosition.x;
            posRel.z = backPosition.z;
        }
        else
        {
            backCollision = false;
        }

        // Height is at least the stored ground hit plus groundWallDistance.
        Vector3 minPoint = new Vector3(posRel.x, Mathf.Max(posRel.y, collisionPoint.point.y + groundWallDistance), posRel.z);

        // Adds a horizontal push of targetZThreshold away from the target.
        targetZThresholdOffset = (sameHeighAsTarget - targetPosWithOffset).normalized * targetZThreshold;

        return minPoint + targetZThresholdOffset;
    }

    private float GetAroundVecDist()
    {
        // Looking from above, where xRotationNormalized is positive, pulls in faster (0.65) than
        // looking from below (0.45).
        if (xRotationNormalized > 0f)
        {
            return 1f - Mathf.Abs(xRotationNormalized * 0.65f);
        }
        else if (xRotationNormalized < 0f)
        {
            return 1f - Mathf.Abs(xRotationNormalized * 0.45f);
        }
        return 1f;
    }

    private float GetAroundVecY()
    {
        // Both branches equal -xRotationNormalized, so height falls as pitch rises.
        if (xRotationNormalized > 0f)
        {
            return -(xRotationNormalized * 0.5f) / 0.5f;
        }
        else if (xRotationNormalized < 0f)
        {
            return -xRotationNormalized;
        }
        return 0f;
    }

    private void LookAtTarget()
    {
        // Faces target plus offset, the same point as targetPosWithOffset.
        Quaternion newRotation = Quaternion.LookRotation((target.position + targetOffset) - transform.position);

        // Turns over 45° snap. Smaller ones ease with the same factor as position.
        if(Quaternion.Angle(transform.rotation, newRotation) > rotationThreshold)
        {
            transform.rotation = newRotation;
        }
        else
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, newRotation, Time.fixedDeltaTime * smoothMaxSpeed);
        }           
    }

    private void CalculateVRotationSpeed()
    {
        // The doubled exponent on the cached root gives vOrbitSmoothRotating^|vAxis| - 1, signed
        // by vAxis. At half tilt 150^0.5 - 1 ≈ 11.2.
        vRotationAceletarion = (Mathf.Pow(sqrtVOrbitSmoothRotating, Mathf.Abs(vAxis) * 2) - 1) * (vAxis / Mathf.Abs(vAxis));

        if (!InputController.HasJoystick())
        {
            vRotationAceletarion = vRotationAceletarion * keyboardAcelerationMultiplier;
        }
    }

    private float CalculateVAproximationSpeed()
    {
        // The same curve on vAproximationSmooth. At half tilt 10^0.5 - 1 ≈ 2.16.
        float vRotationAproximation = (Mathf.Pow(sqrtVAproximationSmooth, Mathf.Abs(vAxis) * 2) - 1) * (vAxis / Mathf.Abs(vAxis));

        return vRotationAproximation;
    }

    private void DebugLines()
    {
    }

    public static float AngleSigned(Vector3 v1, Vector3 v2, Vector3 n)
    {
        // atan2 of the triple product and the dot product gives a signed angle in (-180, 180].
        // Target facing +z and camera facing +x gives +90.
        return Mathf.Atan2(Vector3.Dot(n, Vector3.Cross(v1, v2)), Vector3.Dot(v1, v2)) * Mathf.Rad2Deg;
    }

    public Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles)
    {
        // Rotates the offset from the pivot by the Euler angles, then adds the pivot back.
        Vector3 dir = point - pivot;
        dir = Quaternion.Euler(angles) * dir;
        point = dir + pivot;
        return point;
    }

    public Vector3 TransformDirectionMine(Vector3 dir)
    {
        // Returns the camera's forward whatever dir is.
        var end = transform.forward;

        return end;
    }

    #region Save/Load

    /// <summary>
    /// Guarda os dados da câmera
    /// </summary>
    /// <param name="fromAutoSave"></param>
    private void SetSaveData(bool fromAutoSave = false)
    {
        // Only position and yaw are stored. Pitch is rebuilt each step by LookAtTarget.
        SaveLoadManager.SetCameraPosition(transform.position);
        SaveLoadManager.SetCameraYRotation(transform.eulerAngles.y);
    }

    /// <summary>
    /// Carrega a câmera na posição e rotação salva
    /// </summary>
    private void LoadPosition()
    {
        // The saved yaw sets the Y Euler angle. The next follow step re-aims the camera at the
        // target.
        transform.position = SaveLoadManager.GetCameraPosition();
        transform.rotation = Quaternion.Euler(new Vector3(transform.eulerAngles.x, SaveLoadManager.GetCameraYRotation(), transform.eulerAngles.z));
    }

    #endregion

    private void OnEnable()
    {
        // Each handler is removed in OnDisable, so a disabled camera receives no mode, control,
        // save or settings events.
        GameEvents.OnStartCinematic += StartCinematicMode;
        GameEvents.OnEndCinematic += StartFollowTargetMode;
        GameEvents.OnControlsOffOn += SetControlsOnOff;
        GameEvents.OnSetSaveData += SetSaveData;
        GameEvents.OnChangeCameraSettings += LoadCameraSettings;
    }

    private void OnDisable()
    {
        GameEvents.OnStartCinematic -= StartCinematicMode;
        GameEvents.OnEndCinematic -= StartFollowTargetMode;
        GameEvents.OnControlsOffOn -= SetControlsOnOff;
        GameEvents.OnSetSaveData -= SetSaveData;
        GameEvents.OnChangeCameraSettings -= LoadCameraSettings;
    }

    private void StartCinematicMode(string cinematicName)
    {
        // The cinematic name is not used. The mode switch alone stops follow logic.
        mode = Modes.CINEMATIC;
    }

    private void StartFollowTargetMode()
    {
        // Sets the mode directly without calling ChangeState, so the dialogue yaw sum is not reset
        // here.
        mode = Modes.FOLLOW_TARGET;
    }
}
