using UnityEngine;

[RequireComponent(typeof(PhotonView))]
public class PlayerNetworkMovement : Photon.MonoBehaviour {
	private const int BUFFER_SIZE = 32;
	
	public float interpolationDelay = 0.2f;
	public int interpolationFrames { get { return (int)(interpolationDelay / Time.fixedDeltaTime); } }

    private readonly State[] _stateBuffer = new State[BUFFER_SIZE];
    /// <summary>
    /// Head is the newest buffered state and tail is the next slot to write; 32 entries are
    /// overwritten oldest first, and the lookup expects states to arrive in tick order.
    /// </summary>
    private int interpolatedTick; // tick used to determine current value of entity being interpolated in between buffered states
    private int _stateBufferTail;
    private int _stateBufferHead;
	private PlayerAnimations _playerAnimations;

	private int serializeCount = 0;
	private int updateCount = 0;
	private int fixedUpdateCount = 0;
	private float startTime;

	internal struct State {
		internal int tick;
		internal float posX;
		internal float posY;
		internal float yaw;
	}

	private Vector2 lastPosition = Vector2.zero;

	private bool firstFixedUpdateThisUpdate = true;

	private void Awake() {
		this._playerAnimations = this.gameObject.GetComponent<PlayerAnimations>();
	}
	
	// Use this for initialization
	private void Start() {
		startTime = Time.time;
	}

	private void Update() {
		this.firstFixedUpdateThisUpdate = true;
		updateCount++;

		if (Input.GetKeyDown(KeyCode.U))
		{
			PrintOutBuffer();
		}
		
		if (Input.GetKeyDown(KeyCode.I))
		{
			PrintOutCounters();
		}
	}

	private void FixedUpdate() {
		fixedUpdateCount++;

		if (this.photonView.isMine)
			return;

        if (this.firstFixedUpdateThisUpdate) {
            // Resynced to network time once per rendered frame, and advanced by one tick on any
            // further fixed step in that frame. At 10.0 s with a 0.02 s step and a 0.2 s delay
            // this gives 500 - 10 = 490.
            this.interpolatedTick = (int)(PhotonNetwork.time / Time.fixedDeltaTime) - this.interpolationFrames;
            this.firstFixedUpdateThisUpdate = false;
        } else {
            this.interpolatedTick++;
        }

        if (this.interpolatedTick < this._stateBuffer[this._stateBufferHead].tick) {
            // Walks from the head back through older entries to find the newest state at or before
            // the tick, which is then blended with the state after it. If before is tick 488 and
            // after is 492, tick 490 gives 0.5.
            for (int i = BUFFER_SIZE; i > 0; i--) {
                int index = (i + this._stateBufferHead) % BUFFER_SIZE;

				if (this.interpolatedTick >= this._stateBuffer[index].tick) {
					State before = this._stateBuffer[index];
					State after = this._stateBuffer[(index + 1) % BUFFER_SIZE];

					int range = after.tick - before.tick;
					int step = this.interpolatedTick - before.tick;

					float stepPercentage = (float)step / (float)range;

					this.transform.localPosition = Vector3.Lerp(new Vector3(before.posX, 0, before.posY), new Vector3(after.posX, 0, after.posY), stepPercentage);
					this.transform.localRotation = Quaternion.Slerp(Quaternion.Euler(0, before.yaw, 0), Quaternion.Euler(0, after.yaw, 0), stepPercentage);
					break;
				}
			}
		} else {
			// When no newer state is buffered, the copy eases toward the newest state by
			// fixedDeltaTime*10 of the remaining gap each step, which is 20 percent at 0.02 s.
			this.transform.localPosition = Vector3.Lerp(this.transform.localPosition, new Vector3(this._stateBuffer[this._stateBufferHead].posX, 0, this._stateBuffer[this._stateBufferHead].posY), Time.fixedDeltaTime * 10);
			this.transform.localRotation = Quaternion.Slerp(this.transform.localRotation, Quaternion.Euler(0, this._stateBuffer[this._stateBufferHead].yaw, 0), Time.fixedDeltaTime * 10);
		}
		
		this.CalculateAnimationVector();
	}
    
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
		serializeCount++;

		State state = new State();
		state.posX = 0f;
		state.posY = 0f;
		state.yaw = 0;

		if (stream.isWriting) { // Write!
			state.posX = this.transform.localPosition.x;
			state.posY = this.transform.localPosition.z;
			state.yaw = this.transform.eulerAngles.y;
			
			// The read branch must deserialize the fields in this same order: x, then z stored as
			// posY, then yaw.
			stream.Serialize(ref state.posX);
			stream.Serialize(ref state.posY);
			stream.Serialize(ref state.yaw);
		} else { // Read!
			stream.Serialize(ref state.posX);
			stream.Serialize(ref state.posY);
			stream.Serialize(ref state.yaw);
			state.tick = (int)(info.timestamp / Time.fixedDeltaTime);

			this.AddToStateBuffer(state);
		}
	}
	
	private void AddToStateBuffer(State state) {
		this._stateBuffer[this._stateBufferTail] = state;
		this._stateBufferHead = this._stateBufferTail;
		this._stateBufferTail = (this._stateBufferTail + 1) % BUFFER_SIZE;
	}

	private void CalculateAnimationVector() {
		Vector2 movementInput = new Vector2(this.transform.localPosition.x - this.lastPosition.x, this.transform.localPosition.z - this.lastPosition.y);
		float angle = 0;
		bool isIdle = false;

		// The signed angle from the movement heading to the facing heading. Moving straight ahead
		// gives 0 and a vector of (0, 1), while moving straight back gives (0, -1).
		angle = Mathf.DeltaAngle(Mathf.Atan2(movementInput.y, movementInput.x) * Mathf.Rad2Deg,
		                         Mathf.Atan2(this.transform.forward.z, this.transform.forward.x) * Mathf.Rad2Deg);

		float x = Mathf.Sin(Mathf.Deg2Rad * angle);
		float y = Mathf.Cos(Mathf.Deg2Rad * angle);

		// The sideways value is mirrored when moving backward.
		if (y < 0) {
			x = -x;
		}

		// Idle only when the position did not change at all since the last step.
		if (movementInput == Vector2.zero)
			isIdle = true;
        
		Vector2 animationVector = new Vector2(x, y);
		this._playerAnimations.DoMovementAnimation(animationVector, isIdle);
        
		if (this._playerAnimations._animateEyes) {
            this._playerAnimations.DoEyesAnimation();
        }
        
		// Saved after each use, so every delta covers one fixed step.
		this.lastPosition = new Vector2(this.transform.localPosition.x, this.transform.localPosition.z);
	}
	
	private void PrintOutBuffer() {
		Debug.Log("");
		Debug.Log(this._stateBufferHead + ", " + this.interpolatedTick);
		for (int i = 0; i < BUFFER_SIZE; i++)
			Debug.Log(this._stateBuffer[i].tick + " - (" + this._stateBuffer[i].posX + ", " + this._stateBuffer[i].posY + ")");
		Debug.Log("");
	}
	
	private void PrintOutCounters() {
		Debug.Log("");
		Debug.Log("seconds: " + (Time.time - startTime));
		Debug.Log("SC: " + serializeCount + ", FUC: " + fixedUpdateCount + ", UC: " + updateCount);
		Debug.Log("sendR: " + PhotonNetwork.sendRate + ", sendRS: " + PhotonNetwork.sendRateOnSerialize + ", FR: " + Application.targetFrameRate);
		Debug.Log("");
	}
}
