/*
 * Drives a networked player by calling its components in a fixed order on each Unity callback.
 * Update reads input and moves the owner. FixedUpdate advances status on the master client, then
 * runs physics movement, abilities from the current input and an input reset for the owner.
 * LateUpdate refreshes visuals for everyone, and aimers and animations for the owner only. On
 * Photon instantiation, it builds the character from the instantiation data and records it on the
 * sender's player entry.
 */
using UnityEngine;

using FurFight.Framework;
using FurFight.Framework.CharactersFactory;
using FurFight.Framework.Data;

public class PlayerController : MonoBehaviour 
{
    private PhotonView _photonView; 
    private IPlayerInput _playerInput; 
    private PlayerMovement _playerMovement; 
    private PlayerStatus _playerStatus;
    private PlayerAnimations _playerAnimations;
    private PlayerAbilities _playerAbilities;
    private PlayerVisuals _playerVisuals;
    
    private void Awake()
    {
        _photonView = gameObject.GetComponent<PhotonView>();
        _playerInput = gameObject.GetComponent<IPlayerInput>();
        _playerMovement = gameObject.GetComponent<PlayerMovement>();
        _playerStatus = gameObject.GetComponent<PlayerStatus>();
        _playerAnimations = gameObject.GetComponent<PlayerAnimations>();
        _playerAbilities = gameObject.GetComponent<PlayerAbilities>();
        _playerVisuals = gameObject.GetComponent<PlayerVisuals>();
        
        // Only the owning client's camera follows this character.
        if (_photonView.isMine)
        {
            CameraController.instance.SetTarget(transform);
        }
    }
	
	private void FixedUpdate()
	{
		// PlayerStatus advances only on the master client, so status logic runs once per match
		// rather than once per client.
		if (PhotonNetwork.isMasterClient)
        {
            _playerStatus.DoUpdate();
        }
        
        if (_photonView.isMine)
        {
            _playerMovement.DoFixedUpdate();
            
            _playerAbilities.DoUpdate(
                _playerInput.doBasicAction, _playerInput.basicActionVector, _playerInput.doBasicActionAutoAim, 
                _playerInput.doSpecialAction, _playerInput.specialActionVector, _playerInput.doSpecialActionAutoAim, 
                _playerInput.doPowerupAction, _playerInput.doPowerupActionAutoAim);
            
            // The reset runs after abilities have read this tick's input.
            _playerInput.DoResetPlayerInput();
        }
    }
	
    private void Update()
    {
        if (_photonView.isMine)
        {
            _playerInput.DoUpdate();
            _playerMovement.DoUpdate();
        }
    }
	
    private void LateUpdate()
    {
        // Visuals update on every client, including for other players' characters.
        _playerVisuals.DoUpdate();
        
        if (_photonView.isMine)
        {
            _playerAbilities.DoUpdateAimers(_playerInput.drawAimer, _playerInput.isAimActive, _playerInput.currentAbility, _playerInput.aimingVector, _playerInput.movementVector);
            _playerAnimations.DoUpdate(_playerInput.movementVector);
        }
    }
    
    public void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        // Elements 1 to 4 hold the character name and the skin, helmet and weapon ids as strings.
        // PlayerAbilities reads the last element separately as powerup names.
        CharacterFactory.instance.UpdateCharacter(
            gameObject,
            (string)_photonView.instantiationData[1],
            (string)_photonView.instantiationData[2],
            (string)_photonView.instantiationData[3],
            (string)_photonView.instantiationData[4],
            null, Vector3.zero, Quaternion.identity);

        // foreach other player, make sure that his character is set up on every client's local PlayerStore
        if (info.sender != null)
        {
            // A sender with no entry in the store is skipped.
            PlayerObject player = PlayerObjectStore.GetPlayer(info.sender);
            if (player != null)
            {
                player.character = gameObject;
                player.characterName = (string)_photonView.instantiationData[1];
                player.skinId = (string)_photonView.instantiationData[2];
                player.helmetId = (string)_photonView.instantiationData[3];
                player.weaponId = (string)_photonView.instantiationData[4];
            }
        }
    }
}
