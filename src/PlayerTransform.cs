/*
 * Interpolates a remote player's x/z position and yaw from timestamped snapshots and drives the
 * Animator from the resulting motion. The owner writes raw floats in OnPhotonSerializeView;
 * receivers shift a 20-entry array so index 0 is newest and count how many entries are filled.
 * FixedUpdate shows the moment InterpolationDelay seconds behind network time, blending the two
 * snapshots that bracket it or easing toward the newest when none is newer. It then sets the X, Y
 * and isIdle animator parameters from that step's displacement.
 */
using UnityEngine;

[RequireComponent(typeof(PhotonView))]
public class PlayerTransform : Photon.MonoBehaviour
{
    private Animator _animatorController;

    private int m_TimestampCount;

	private Vector2 lastPosition;

    private State[] m_BufferedState = new State[20];

    public double InterpolationDelay = 0.15;

	public void Start()
	{
		_animatorController = gameObject.GetComponent<Animator>();
	}

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            float posX = transform.localPosition.x;
            float posY = transform.localPosition.z;
            float eulY = transform.eulerAngles.y;

            stream.Serialize(ref posX);
            stream.Serialize(ref posY);
            stream.Serialize(ref eulY);
        }
        else
        {
            float posXNext = 0;
            float posYNext = 0;
            float eulYNext = 0;

            stream.Serialize(ref posXNext);
            stream.Serialize(ref posYNext);
            stream.Serialize(ref eulYNext);
            
            // Shift everything one slot older; the oldest entry falls off the end.
            for (int i = m_BufferedState.Length - 1; i >= 1; i--)
            {
                m_BufferedState[i] = m_BufferedState[i - 1];
            }

            State state;
            state.timestamp = info.timestamp;
            state.posX = posXNext;
            state.posY = posYNext;
            state.yaw = eulYNext;
            m_BufferedState[0] = state;

            // Number of filled slots, capped at 20.
            m_TimestampCount = Mathf.Min(m_TimestampCount + 1, m_BufferedState.Length);

            // Timestamp is in seconds (network time), this does only work if all clocks are (somewhat) synchronized.
            for (int i = 0; i < m_TimestampCount - 1; i++)
            {
                // Newer entries are expected to carry later timestamps; out-of-order arrival is
                // only logged, not reordered.
                if (m_BufferedState[i].timestamp < m_BufferedState[i + 1].timestamp)
                    Debug.Log("State inconsistent");
            }
        }

    }

    public void FixedUpdate()
    {
        // Until the first state arrives the avatar stays where it spawned.
        if (photonView.isMine || !PhotonNetwork.inRoom || m_TimestampCount == 0)
        {
            return;
        }

        double currentTime = PhotonNetwork.time;
        double interpolationTime = currentTime - InterpolationDelay;

        // Interpolate when the newest snapshot is after the render time; otherwise ease toward the
        // newest.
        if (m_BufferedState[0].timestamp > interpolationTime)
        {
            for (int i = 0; i < m_TimestampCount; i++)
            {
                // Scans newest to oldest for the first snapshot at or before the render time,
                // falling back to the oldest filled one.
                if (m_BufferedState[i].timestamp <= interpolationTime || i == m_TimestampCount - 1)
                {
                    // rhs is the next newer snapshot; with a single snapshot it is the same one,
                    // length is 0 and t stays 0.
                    State rhs = m_BufferedState[Mathf.Max(i - 1, 0)];
                    State lhs = m_BufferedState[i];

                    double length = rhs.timestamp - lhs.timestamp;
                    float t = 0.0F;

                    // Example: lhs at 10.00 s, rhs at 10.10 s and render time 10.04 s give t =
                    // 0.4; when even the oldest is newer, t is negative and Lerp and Slerp clamp
                    // it to lhs.
                    if (length > 0.0001)
                        t = (float)((interpolationTime - lhs.timestamp) / length);

                    transform.localPosition = Vector3.Lerp(new Vector3(lhs.posX, 0, lhs.posY), new Vector3(rhs.posX, 0, rhs.posY), t);
                    transform.localRotation = Quaternion.Slerp(Quaternion.Euler(0, lhs.yaw, 0), Quaternion.Euler(0, rhs.yaw, 0), t);

                    break;
                }
            }
        }
        else
        {
            State latest = m_BufferedState[0];

            // Inside FixedUpdate Time.deltaTime returns the fixed step, so at 0.02 s this covers
            // 40% of the gap per step; rotation snaps.
            transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(latest.posX, 0, latest.posY), Time.deltaTime * 20f);
            transform.localRotation = Quaternion.Euler(0, latest.yaw, 0);
        }

        Vector2 movementDir = new Vector2(transform.localPosition.x - lastPosition.x, transform.localPosition.z - lastPosition.y);
        float angle = 0f;

        if (movementDir != Vector2.zero)
        {
            // Signed angle from movement heading to facing in the x/z plane; sin gives the
            // sideways and cos the forward component, with x mirrored when moving backward.
            angle = Mathf.DeltaAngle(Mathf.Atan2(movementDir.y, movementDir.x) * Mathf.Rad2Deg, Mathf.Atan2(transform.forward.z, transform.forward.x) * Mathf.Rad2Deg);
            float x = Mathf.Sin(Mathf.Deg2Rad * angle);
            float y = Mathf.Cos(Mathf.Deg2Rad * angle);

            if (y < 0)
                x = -x;

            _animatorController.SetFloat("X", x);
            _animatorController.SetFloat("Y", y);
            _animatorController.SetBool("isIdle", false);
        }
        else
        {
            _animatorController.SetFloat("X", 0f);
            _animatorController.SetFloat("Y", 0f);
            _animatorController.SetBool("isIdle", true);
        }

        // Stored for the next fixed step's displacement.
        lastPosition = new Vector2(transform.localPosition.x, transform.localPosition.z);
    }


    /// <summary>
    /// One received snapshot; posY carries world z and timestamp is the sender's network time in
    /// seconds.
    /// </summary>
    internal struct State
    {
        internal double timestamp;
        internal float posX;
        internal float posY;
        internal float yaw;
    }
}
