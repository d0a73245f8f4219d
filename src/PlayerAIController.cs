using UnityEngine;
using Apex.AI;
using Apex.AI.Components;
using FurFight.AI;
using FurFight.Framework;
using FurFight.Framework.CharactersFactory;
using FurFight.Framework.Data;

public class PlayerAIController : MonoBehaviour, IContextProvider
{
	public enum AIDifficulties
	{
		Easy,
		Medium,
		Hard
	};

    private FurFight.AI.PlayerContext _context;
    private UtilityAIComponent _utilityAIComponent;
    private PhotonView _photonView;
    private PlayerAIMovement _playerAIMovement;
    private PlayerStatus _playerStatus;
	private PlayerAnimations _playerAnimations;
	private PlayerAbilities _playerAbilities;
	private PlayerVisuals _playerVisuals;

	public AIDifficulties AIDifficulty;
	public Vector2 movementVector;
	public Vector2 lastPosition;

	/// <summary>
	/// The player holds down the basic button.
	/// </summary>
	public bool doBasicAction;

	/// <summary>
	/// The player holds down the special button.
	/// </summary>
	public bool doSpecialAction;

	/// <summary>
	/// The player holds down the powerup button.
	/// </summary>
	public bool doPowerupAction;

	/// <summary>
	/// The player's current aim vector.
	/// </summary>
	public Vector2 aimVector;

	public IAIContext GetContext(System.Guid aiId)
	{
		return _context;
	}

	public bool isAimActive
	{
		get { return doBasicAction || doSpecialAction || doPowerupAction; }
	}

	private void Awake()
	{
		this._context = new FurFight.AI.PlayerContext(this);
		this._utilityAIComponent = GetComponent<UtilityAIComponent>();
		this._photonView = gameObject.GetComponent<PhotonView>();
		_playerAIMovement = GetComponent<PlayerAIMovement>();
		_playerStatus = gameObject.GetComponent<PlayerStatus>();
		_playerAnimations = gameObject.GetComponent<PlayerAnimations>();
		_playerAbilities = gameObject.GetComponent<PlayerAbilities>();
		_playerVisuals = gameObject.GetComponent<PlayerVisuals>();

		if (!PhotonNetwork.isMasterClient)
		{
			// Only the master client runs the AI and pathfinding; other clients just show the
			// synced result.
			_utilityAIComponent.enabled = false;
			GetComponent<NavMeshAgent>().enabled = false;
		}
	}

	private void FixedUpdate()
	{
		// Status ticks on the master client only, so timers and health advance once per match.
		if (PhotonNetwork.isMasterClient)
		{
			_playerStatus.DoUpdate();
		}

		//the client only controls their character
		if (_photonView.isMine)
		{
			// Rotation runs before movement so the speed penalty for backward motion uses this
			// frame's facing.
			_playerAIMovement.DoRotateCharacter(isAimActive, movementVector, aimVector);
			_playerAIMovement.DoFixedUpdate(movementVector);
			_playerAbilities.DoUpdate(doBasicAction, aimVector, false, doSpecialAction, aimVector, false, doPowerupAction, false);
			// The action flags last one physics step; the AI must set them again each decision to
			// keep acting.
			doBasicAction = false;
			doSpecialAction = false;
			doPowerupAction = false;
		}
	}

	private void Update()
	{
		//the client only controls their character
		if (_photonView.isMine)
		{
		}
	}

	private void LateUpdate()
	{
		_playerVisuals.DoUpdate();
		//the client only controls their character
		if (_photonView.isMine)
		{
			//movement vector (not used for translation)
			movementVector = (new Vector2(transform.localPosition.x, transform.localPosition.z) - lastPosition).normalized;
			lastPosition = new Vector2(transform.localPosition.x, transform.localPosition.z);

			//update player animations
			_playerAnimations.DoUpdate(movementVector);
		}
	}

	public void UpdateMovementDestination(Vector3 destination)
	{
		_playerAIMovement.UpdateMovementDestination(destination);
	}

	/// <summary>
	/// Called when the remote player is created, to set up the game object
	/// </summary>
	/// <param name="info"></param>
	public void OnPhotonInstantiate(PhotonMessageInfo info)
	{
		// instantiationData order: [0] player id as text, [1] character name, [2] skin, [3]
		// helmet, [4] weapon.
		CharacterFactory.instance.UpdateCharacter(
			gameObject,
			(string)_photonView.instantiationData[1],
			(string)_photonView.instantiationData[2],
			(string)_photonView.instantiationData[3],
			(string)_photonView.instantiationData[4],
			null,
			Vector3.zero,
			Quaternion.identity);

		// Parses element 0 as an int; a value that is not numeric throws here.
		PlayerObject playerObject = PlayerObjectStore.GetPlayer(int.Parse((_photonView.instantiationData[0].ToString())));
		if (playerObject != null)
		{
			playerObject.character = gameObject;
			playerObject.characterName = (string)_photonView.instantiationData[1];
			playerObject.skinId = (string)_photonView.instantiationData[2];
			playerObject.helmetId = (string)_photonView.instantiationData[3];
			playerObject.weaponId = (string)_photonView.instantiationData[4];
		}
	}
}
