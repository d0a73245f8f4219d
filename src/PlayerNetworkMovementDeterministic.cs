/*
 * Shows a remote player's networked position and yaw on other clients by buffering compact
 * snapshots and replaying them a fixed delay in the past. On the owning client
 * OnPhotonSerializeView packs the x/z position into one int and the yaw into one byte. On other
 * clients it unpacks them, stamps each with a tick derived from the message timestamp and pushes
 * it into a 32-slot ring buffer. FixedUpdate picks a target tick behind network time, interpolates
 * between the two buffered snapshots around it or eases toward the newest, and passes the
 * resulting motion to PlayerAnimations. Update only re-arms the tick resync and handles debug
 * keys.
 */
using Photon;
using UnityEngine;

/// <summary>
/// The PhotonView is not strictly required, but the script isn't useful without it. 
/// Place this script on the root of a networked object that moves or animates.
/// </summary>

[RequireComponent(typeof(PhotonView))]
public class PlayerNetworkMovementDeterministic : Photon.MonoBehaviour
{
    /// <summary>
    /// Ring capacity; once 32 snapshots have arrived, each new one overwrites the oldest slot.
    /// </summary>
    private const int BUFFER_SIZE = 32;

    private PlayerAnimations _playerAnimations;

    /// <summary>
    /// Previous position sampled by CalculateAnimationVector; its y holds world z.
    /// </summary>
    private Vector2 lastPosition = Vector2.zero;

    /// <summary>
    /// Ring of received snapshots; after the first write, _stateBufferHead indexes the newest and
    /// _stateBufferTail the slot the next write takes.
    /// </summary>
    private State[] _stateBuffer = new State[BUFFER_SIZE];
    /// <summary>
    /// Tick being displayed, counted in fixed steps of network time.
    /// </summary>
    private int interpolatedTick = 0;
    private int _stateBufferTail;
    private int _stateBufferHead;

    /// <summary>
    /// Call counters, read only by PrintOutCounters.
    /// </summary>
    private int serializeCount = 0;
    private int updateCount = 0;
    private int fixedUpdateCount = 0;
    private float startTime;

    public float interpolationDelay = 0.2f;
    /// <summary>
    /// Delay in fixed steps, truncated: 0.2 s with a 0.02 s step gives 10.
    /// </summary>
    public int interpolationFrames
    {
        get { return (int)(interpolationDelay / Time.fixedDeltaTime); }
    }

    /// <summary>
    /// Set by each Update so only the first FixedUpdate after it resyncs interpolatedTick from
    /// network time; later fixed steps in the same frame just advance it by one.
    /// </summary>
    private bool firstFixedUpdateThisUpdate = true;

    private void Awake()
    {
        _playerAnimations = gameObject.GetComponent<PlayerAnimations>();
    }

    private void Start()
    {
        startTime = Time.time;
    }

    private void Update()
    {
        firstFixedUpdateThisUpdate = true;

        updateCount++;

        if (Input.GetKeyDown(KeyCode.U))
            PrintOutBuffer();
        if (Input.GetKeyDown(KeyCode.I))
            PrintOutCounters();
    }

    private void FixedUpdate()
    {
        fixedUpdateCount++;

        // The owner drives its own transform, so only remote copies are interpolated; the
        // fixed-step counter is bumped first so owners are counted too.
        if (photonView.isMine)
            return;

        // which tick do we want to display? Here, the server time...
        // ...but we have to interpolate on the client, in the past
        if (firstFixedUpdateThisUpdate)
        {
            // Example: network time 100 s at 0.02 s steps is tick 5000; minus 10 delay frames
            // targets tick 4990.
            interpolatedTick = (int)(PhotonNetwork.time / Time.fixedDeltaTime) - interpolationFrames;
            firstFixedUpdateThisUpdate = false;
        }
        else
            interpolatedTick++;

        // Target older than the newest snapshot means there are two snapshots to interpolate
        // between; otherwise the else branch eases toward the newest.
        if (interpolatedTick < _stateBuffer[_stateBufferHead].tick)
        {
            // Walks backward from the newest: i = BUFFER_SIZE maps to head, BUFFER_SIZE - 1 to the
            // slot before it, and so on around the ring, stopping at the first snapshot not newer
            // than the target.
            for (int i = BUFFER_SIZE; i > 0; i--)
            {
                int idx = (i + _stateBufferHead) % BUFFER_SIZE;

                // find adjacent ticks, calculate factor
                if (interpolatedTick >= _stateBuffer[idx].tick)
                {
                    var _from = _stateBuffer[idx];
                    // The next slot in ring order was the one rejected just before, so its tick
                    // lies past the target.
                    var _to = _stateBuffer[(idx + 1) % BUFFER_SIZE];
                    int diff = _to.tick - _from.tick;
                    int subDiff = interpolatedTick - _from.tick;
                    // Fraction from _from to _to: ticks 100 and 105 with target 102 give 2 / 5 =
                    // 0.4.
                    float factor = (float)subDiff / (float)diff;

                    transform.localPosition = Vector3.Lerp(
                        new Vector3(_from.posX, 0, _from.posY),
                        new Vector3(_to.posX, 0, _to.posY),
                        factor);

                    transform.localRotation = Quaternion.Slerp(
                        Quaternion.Euler(0, _from.yaw, 0),
                        Quaternion.Euler(0, _to.yaw, 0),
                        factor);

                    break;
                }
            }
        }
        else
        {
            // Covers a target at or past the newest snapshot, including the time before any
            // arrives, when every slot still holds tick 0.
            var _from = _stateBuffer[_stateBufferHead];
            // Moves a fixed share of the remaining gap each step: with a 0.02 s step the factor is
            // 0.2, so 20% per fixed update.
            transform.localPosition = Vector3.Lerp(
                transform.localPosition,
                new Vector3(_from.posX, 0, _from.posY),
                Time.fixedDeltaTime * 10f);

            transform.localRotation = Quaternion.Slerp(
                transform.localRotation,
                Quaternion.Euler(0, _from.yaw, 0),
                Time.fixedDeltaTime * 10f);
        }

        CalculateAnimationVector();
    }

    /// <summary>
    /// One received snapshot; posY carries world z and tick counts fixed steps of network time.
    /// </summary>
    internal struct State
    {
        internal int tick;
        internal float posX;
        internal float posY;
        internal float yaw;
    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        serializeCount++;

        // On the writing side the tick is never set, so the value sent is 0.
        State _state = new State();
        _state.posX = 0;
        _state.posY = 0;
        _state.yaw = 0;

        if (stream.isWriting)
        {
            // packing
            int position = PackPositionToInt(transform.localPosition.x, transform.localPosition.z);
            byte yawRotation = PackYawRotationToByte(transform.localRotation.eulerAngles.y);

            // send
            stream.Serialize(ref _state.tick);
            stream.Serialize(ref position);
            stream.Serialize(ref yawRotation);
        }
        else
        {
            // receive
            int position = 0;
            byte yawRotation = 0;

            // Reads in the same order the writer sends: tick, packed position, yaw byte.
            stream.Serialize(ref _state.tick);
            stream.Serialize(ref position);
            stream.Serialize(ref yawRotation);

            // unpacking
            Vector2 positionValues = UnpackPositionFromInt(position);
            float yaw = UnpackYawRotationFromByte(yawRotation);

            // filling state
            _state.tick = (int)(info.timestamp / Time.fixedDeltaTime);
            _state.posX = positionValues.x;
            _state.posY = positionValues.y;
            _state.yaw = yaw;

            AddToStateBuffer(_state);
        }
    }

    /// <summary>
    /// Fixed point at 1/1024 unit, x in the upper 16 bits and y added to the lower: (1.5, 2)
    /// becomes 1536 &lt;&lt; 16 plus 2048; each axis fits a short only within about ±32 units.
    /// </summary>
    private int PackPositionToInt(float positionX, float positionY)
    {
        int intValue = 0;

        short posXShort = (short)(positionX * 1024f);
        short posYShort = (short)(positionY * 1024f);

        intValue = posXShort << 16;
        intValue += posYShort;

        return intValue;
    }

    /// <summary>
    /// The arithmetic right shift takes the upper half, and shifting left then right sign-extends
    /// the lower half; 1536 &lt;&lt; 16 plus 2048 yields (1.5, 2).
    /// </summary>
    private Vector2 UnpackPositionFromInt(int position)
    {
        Vector2 unpacked = new Vector2();

        short posXShort = (short)(position >> 16);
        short posYShort = (short)((position << 16) >> 16);

        unpacked.x = posXShort / 1024f;
        unpacked.y = posYShort / 1024f;

        return unpacked;
    }

    /// <summary>
    /// Quantizes yaw into 256 steps of 1.40625 degrees, truncating: 90 becomes 64.
    /// </summary>
    private byte PackYawRotationToByte(float yaw)
    {
        return (byte)((yaw * 256f) / 360f);
    }

    private float UnpackYawRotationFromByte(byte yawByte)
    {
        return (yawByte * 360f) / 256f;
    }

    /// <summary>
    /// Writes at tail, makes that slot the newest, then advances tail modulo the size, so slot 31
    /// wraps to 0.
    /// </summary>
    private void AddToStateBuffer(State state)
    {
        _stateBuffer[_stateBufferTail] = state;
        _stateBufferHead = _stateBufferTail;
        _stateBufferTail = (_stateBufferTail + 1) % BUFFER_SIZE;
    }

    private void CalculateAnimationVector()
    {
        Vector2 movementDir = new Vector2(transform.localPosition.x - lastPosition.x, transform.localPosition.z - lastPosition.y);
        float angle = 0f;
        bool isIdle = false;

        // Signed angle from the movement heading to the facing heading, both in the x/z plane,
        // within [-180, 180].
        angle = Mathf.DeltaAngle(Mathf.Atan2(movementDir.y, movementDir.x) * Mathf.Rad2Deg, Mathf.Atan2(transform.forward.z, transform.forward.x) * Mathf.Rad2Deg);

        // y is the forward component and x the sideways one: moving along the facing gives (0, 1),
        // at 90 degrees off gives (±1, 0).
        float x = Mathf.Sin(Mathf.Deg2Rad * angle);
        float y = Mathf.Cos(Mathf.Deg2Rad * angle);

        if (y < 0)
            x = -x;

        // No displacement marks idle; the vector computed above is still passed along.
        if (movementDir == Vector2.zero)
        {
            isIdle = true;
        }

        Vector2 animVec = new Vector2(x, y);

        _playerAnimations.DoMovementAnimation(animVec, isIdle);

        if(_playerAnimations._animateEyes)
            _playerAnimations.DoEyesAnimation();

        // Stored after use so the next call measures displacement over one fixed step.
        lastPosition = new Vector2(transform.localPosition.x, transform.localPosition.z);
    }

    private void PrintOutBuffer()
    {
        Debug.Log(string.Empty);
        Debug.Log(_stateBufferHead + ", " +  interpolatedTick);
        for (int i = 0; i < BUFFER_SIZE; i++)
        {
            Debug.Log(_stateBuffer[i].tick + " - (" + _stateBuffer[i].posX + ", " + _stateBuffer[i].posY + ")");
        }
        Debug.Log(string.Empty);
    }

    private void PrintOutCounters()
    {
        Debug.Log(string.Empty);
        Debug.Log("seconds: " + (Time.time - startTime));
        Debug.Log("SC: " + serializeCount + ", FUC: " + fixedUpdateCount + ", UC: " + updateCount);
        Debug.Log("sendR: " + PhotonNetwork.sendRate + ", sendRS: " + PhotonNetwork.sendRateOnSerialize + ", FR: " +  Application.targetFrameRate);
        Debug.Log(string.Empty);
    }
}
