/*
 * Runs death and respawn for a player across the network. DoPlayerDeath sends an RPC so every
 * client plays the death sequence, then schedules DoPlayerRespawn after GameData.respawnTime on
 * the calling client. That call picks a spawn point and sends it to all clients, which play the
 * respawn sequence. Both sequences are virtual coroutines timed in physics steps, and isDead stays
 * true from the start of death until the end of respawn.
 */
using UnityEngine;
using System.Collections;

using FurFight.Framework;
using FurFight.Framework.Constans;
using FurFight.Framework.Data;
using FurFight.Framework.Managers;
using FurFight.Framework.Services;

[RequireComponent(typeof(PhotonView))]
public class PlayerDeath : MonoBehaviour
{
	public Renderer rend;
	public Transform meshObject;
	protected PhotonView _photonView; 
	protected PlayerStatus _playerStatus;
	protected PlayerAnimations _playerAnimations;
	private PlayerMovement _playerMovement;
	protected PlayerAbilities _playerAbilities;
	protected PlayerVisuals _playerVisuals;
	private PlayerController _playerController;

	private void Awake()
	{
		_playerStatus = gameObject.GetComponent<PlayerStatus>();
		_playerAnimations = gameObject.GetComponent<PlayerAnimations>();
		_playerMovement = gameObject.GetComponent<PlayerMovement>();
		_playerAbilities = gameObject.GetComponent<PlayerAbilities>();
		_playerVisuals = gameObject.GetComponent<PlayerVisuals>();
		_playerController = gameObject.GetComponent<PlayerController>();
		_photonView = gameObject.GetComponent<PhotonView>();

	}
	
	public void DoPlayerDeath()
	{
		_photonView.RPC(RPCMethods.RpcDisablePlayer.ToString(), PhotonTargets.All);

		// Invoke finds the method by its name string, so renaming DoPlayerRespawn breaks
		// respawning.
		Invoke("DoPlayerRespawn", GameData.respawnTime);
	}

	[PunRPC]
	private void RpcDisablePlayer()
	{
		StartCoroutine(Death());
	}

	protected virtual IEnumerator Death()
	{
		

		
		_playerStatus.isDead = true;
		// On the master client, ResetState picks the next powerup while the player is down.
		_playerAbilities.ResetState();
		_playerVisuals.HideHealthbar();
		_playerAnimations.DoDeathAnimation();
		_playerVisuals.DeathParticleEffect();
		_playerVisuals.HitParticleDeathEffect(0.65f);
		if (_photonView.isMine && !_photonView.isSceneView)
		{
			AimerGUI.instance.DeactivateAimers();
		}
		
		// Waits 128 physics steps for the death effects, then zooms the owner's camera out. After
		// 32 more steps, every renderer under the object is hidden.
		for (int i = 0; i < 128; i++)
		{
			yield return new WaitForFixedUpdate();
		}
		
		if (_photonView.isMine && !_photonView.isSceneView)
		{
			CameraController.instance.ZoomOutCamera();
		}
		
		for (int i = 0; i < 32; i++)
		{
			yield return new WaitForFixedUpdate();
		}

		foreach (var renderer in gameObject.GetComponentsInChildren<Renderer>())
		{
			renderer.enabled = false;
		}
		
		yield break;
	}

	public void DoPlayerRespawn()
	{
	    // The caller picks the spawn position once and sends it with the RPC, so all clients place
	    // the player at the same point.
	    Vector3 respawnPos = Container.Get<GameManager>().GetNextSpawnPosition();

	    _photonView.RPC(RPCMethods.RpcEnablePlayer.ToString(), PhotonTargets.All, respawnPos);
	}

	[PunRPC]
	private void RpcEnablePlayer(Vector3 respawnPos)
	{
		StartCoroutine(Respawn(respawnPos));
	}

	protected virtual IEnumerator Respawn(Vector3 respawnPos)
	{
		gameObject.transform.position = respawnPos;
		
		// 64 physics steps after the move, the owner's camera zooms in and the renderers return.
		// Status is restored after 64 more steps.
		for (int i = 0; i < 64; i++)
		{
			yield return new WaitForFixedUpdate();
		}
		
		if (_photonView.isMine && !_photonView.isSceneView)
		{
			CameraController.instance.ZoomInCamera();
		}
		
		_playerVisuals.RespawnParticleEffect();
		
		foreach (var renderer in gameObject.GetComponentsInChildren<Renderer>())
		{
			renderer.enabled = true;
		}

		for (int i = 0; i < 64; i++)
		{
			yield return new WaitForFixedUpdate();
		}
	    
		// Status is restored and the shield added only on the master client, where PlayerStatus
		// runs.
		if (PhotonNetwork.isMasterClient)
		{
			_playerStatus.Respawn();
		}

		if (PhotonNetwork.isMasterClient)
		{
			_playerStatus.AddShield(2.0f, 100);
		}
		_playerVisuals.ShowParticleDuration(2, 2.0f);
		_playerVisuals.ShowHealthbar();
		
		if (_photonView.isMine && !_photonView.isSceneView)
		{
			AimerGUI.instance.ActivateAimers();
		}
		
		for (int i = 0; i < 32; i++)
		{
			yield return new WaitForFixedUpdate();
		}
		
		// Cleared last, 32 steps after the aimers return, so ability input stays blocked through
		// the whole respawn.
		_playerStatus.isDead = false;
		yield break;
	}
    


}
