/*
 * Holds a player's basic, special and picked-up powerup abilities, fires them from each tick's
 * input, and drives the aimer and cooldown HUD through static events. Awake initialises the
 * Ability components already on the object. Start then sends an Init RPC to all clients, and each
 * client builds its own powerup list once, from the names in the last element of the Photon
 * instantiation data. The owner's controller calls DoUpdate each physics step and DoUpdateAimers
 * each late frame. The held powerup is an index into that list, set by RPC on pickup or after a
 * reset, and -1 means none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using FurFight.OtherScripts.GUIExtensions;
using ValviLix.UnityDatabase;

using FurFight.Gameplay.Abilities.Powerups;
using FurFight.Gameplay.Abilities;
using FurFight.Framework;
using FurFight.Framework.Constans;
using FurFight.Framework.Data;
using FurFight.Framework.Data.Records;
using FurFight.Framework.Managers;
using FurFight.Framework.EventSystem;
using FurFight.Framework.Services;

public class PlayerAbilities : MonoBehaviour
{
	/// <summary>
	/// Raised by DoUpdateAimers with slot 1 for the basic ability, 2 for the special ability and 3
	/// for the held powerup, each with that ability's cooldown share.
	/// </summary>
	public delegate void UpdateCooldownDelegate(int abilityId, float cooldownShare);
	public static event UpdateCooldownDelegate UpdateCooldownAction;
	
	public delegate void HidePowerupSpriteDelegate();
	public static event HidePowerupSpriteDelegate HidePowerupSpriteAction;
	
	public delegate void ShowPowerupSpriteDelegate(Sprite sprite);
	public static event ShowPowerupSpriteDelegate ShowPowerupSpriteAction;

	public delegate void HideAllAimersDelegate();
	public static event HideAllAimersDelegate HideAllAimersAction;
	
	public delegate void ShowSpecialSpriteDelegate(Sprite sprite);
	public static event ShowSpecialSpriteDelegate ShowSpecialSpriteAction;
	
	public delegate void ShowBasicSpriteDelegate(Sprite sprite);
	public static event ShowBasicSpriteDelegate ShowBasicSpriteAction;
	
	/// <summary>
	/// Accepts -1 (none) or any valid index into powerups, and ignores other values so the previous
	/// index stays. For example, with three powerups, 2 is stored but 3 or -2 is dropped.
	/// </summary>
	public void SetCurrentPowerup(int powerupId)
	{
		if (powerupId > -2 && powerupId < powerups.Count)
		{
			_currentPowerup = powerupId;
		}
	}
	
	public int currentPowerup
	{
		get { return _currentPowerup; }
	}
	

	
	[SerializeField]
	public Ability _basicAbility;
	[SerializeField]
	public Ability _specialAbility;

	/// <summary>
	/// Filled in Init in the order the names arrive, so a stored index only means the same powerup
	/// on every client if all clients receive the same names.
	/// </summary>
	public List<Ability> powerups = new List<Ability>();
	/// <summary>
	/// DoPowerup, DoUpdateAimers and PickedupPowerup test this value against -1 before they index
	/// powerups.
	/// </summary>
	private int _currentPowerup = -1;

	/// <summary>
	/// Makes sure Init builds the powerup list only once per client, even if the Init RPC arrives
	/// more than once.
	/// </summary>
	private bool initialized;

	private PhotonView _photonView;
	private PlayerStatus _playerStatus;

	private void Awake()
	{
		_playerStatus = gameObject.GetComponent<PlayerStatus>();
		_photonView = gameObject.GetComponent<PhotonView>();

		var abilities = GetComponents<Ability>();
		if (abilities.Any())
		{
			abilities.ToList().ForEach(a => a.Init());
		}
	}

	private void Start()
	{
		if (_photonView.isMine && !_photonView.isSceneView)
		{
			ShowSpecialSpriteAction(_specialAbility._abilityUISprite);
			ShowBasicSpriteAction(_basicAbility._abilityUISprite);
		}
		
		// Sent to all clients, including this one, so each client adds the powerup components
		// locally.
		_photonView.RPC(RPCMethods.Init.ToString(), PhotonTargets.All);
	}

	[PunRPC]
	private void Init()
	{
		if (initialized == false)
		{
			AddPowerups(_photonView.instantiationData.LastOrDefault() as IEnumerable<string>);
			initialized = true;
		}
	}

	private void AddPowerups(IEnumerable<string> powerups)
	{
		// Character records are matched by the object name after RemoveAll on "(Clone)" and "_".
		// Bots then drop "Bot" so they share their character's record.
		var characterName = gameObject.name.RemoveAll("(Clone)", "_");
		if (characterName.Contains("Bot"))
		{
			characterName = characterName.Replace("Bot",string.Empty);
		}

		var characterRecord = UDB.RuntimeInstance.GetTable<CharacterRecord>().Records.FirstOrDefault(r => r.CharacterName == characterName);
		var powerupsHolder = characterRecord.PowerupsHolder;

		// Each recognised name adds one component, and unrecognised names are skipped. A repeated
		// name adds a second component of the same type, which takes its own index.
		foreach (var powerup in powerups)
		{
			if (powerup == AbilityTypes.FrostNova.ToString())
			{
				AddPowerup<FrostNova, FrostNova.FrostNovaParameters>(powerupsHolder);
			}
			else if (powerup == AbilityTypes.HealthPack.ToString())
			{
				AddPowerup<Healthpack, Healthpack.HealthpackParameters>(powerupsHolder);
			}
			else if (powerup == AbilityTypes.QuadDamage.ToString())
			{
				AddPowerup<QuadDamage, QuadDamage.QuadDamageParameters>(powerupsHolder);
			}
			else if (powerup == AbilityTypes.Shield.ToString())
			{
				AddPowerup<Shield, Shield.ShieldParameters>(powerupsHolder);
			}
		}
	}
	
	/// <summary>
	/// Adds a T component, copies both parameter sets from the character's record into it, and
	/// initialises it. Appending it last gives it an index equal to the list count before the call.
	/// </summary>
	private void AddPowerup<T,F>(PowerupsHolder powerupsHolder) where T : PowerupBase<F>
	{
		var record = powerupsHolder.GetPowerup<T>();
		var powerup = gameObject.AddComponent<T>();
		powerup.MainParameters = record.MainParameters;
		powerup.AdditionalParameters = record.AdditionalParameters;
		
		powerup.Init();
		powerups.Add(powerup);
	}
    
	public void DoUpdate(
		bool doBasicAction, Vector2 basicActionVector, bool doBasicActionAutoAim, 
		bool doSpecialAction, Vector2 specialActionVector, bool doSpecialActionAutoAim, 
		bool doPowerupAction, bool doPowerupActionAutoAim)
	{
		// A dead or action-stopped player ignores all ability input for this tick.
		if (_playerStatus.isDead || _playerStatus.isActionStop)
		{
			return;
		}

		DoBasicAttack(doBasicAction, basicActionVector, doBasicActionAutoAim);
		DoSpecialAttack(doSpecialAction, specialActionVector, doSpecialActionAutoAim);
		DoPowerup(doPowerupAction, doPowerupActionAutoAim);
	}

	public void DoUpdateAimers(bool drawAimer, bool isAimActive, int currentAbility, Vector2 aimingVector, Vector2 movementVector)
	{

		// Clears every aimer first, so only the one chosen below stays visible this frame.
		AimerGUI.instance.HideAllAimers();

		// 0 selects the basic ability, 1 the special and 2 the powerup. Any other value draws no
		// aimer, but cooldowns are still reported below.
		switch (currentAbility)
		{
		case 0:
			
			_basicAbility.ShowMaxRangeAimer();
			if (drawAimer)
			{
				// Aim-stick input wins. Without it, the aimer follows the movement direction.
				if (isAimActive)
				{
					_basicAbility.ShowAimer(aimingVector.x, aimingVector.y);
				}
				else
				{
					_basicAbility.ShowAimer(movementVector.x, movementVector.y);
				}
			}

			break;
		case 1:
			
			_specialAbility.ShowMaxRangeAimer();
			if (drawAimer)
			{
				if (isAimActive)
				{
					_specialAbility.ShowAimer(aimingVector.x, aimingVector.y);
				}
				else
				{
					_specialAbility.ShowAimer(movementVector.x, movementVector.y);
				}
			}
			break;
		case 2:
			if(currentPowerup != -1 && currentPowerup < 4)
			{

				powerups[currentPowerup].ShowMaxRangeAimer();
				if (isAimActive)
				{
					powerups[currentPowerup].ShowAimer(aimingVector.x, aimingVector.y);
				}
				else
				{
					powerups[currentPowerup].ShowAimer(movementVector.x, movementVector.y);
				}
			}
			break;
		}

		// Slot 3 is reported only while a powerup is held.
		if (PlayerAbilities.UpdateCooldownAction != null)
		{
			PlayerAbilities.UpdateCooldownAction(1, _basicAbility.GetCooldownShare());
			PlayerAbilities.UpdateCooldownAction(2, _specialAbility.GetCooldownShare());
			if (currentPowerup != -1)
			{
				PlayerAbilities.UpdateCooldownAction(3, powerups[currentPowerup].GetCooldownShare());
			}
		}
	}

	
	void DoBasicAttack(bool doAbility, Vector2 aimVector, bool doAutoAim)
	{
		if (doAbility)
		{
			// The origin is the local x and z position, so abilities are placed on the ground
			// plane.
			_basicAbility.ClientTrigger(new Vector2(transform.localPosition.x, transform.localPosition.z), aimVector, doAutoAim);

			// The usage event is broadcast only for the local owner's non-bot character.
			if (!gameObject.ToString().Contains("Bot") && _photonView.isMine)
			{
				RoundEventHolder.Dispatcher.Broadcast(RoundEvents.AbilityUsed, "Ability type", _basicAbility.ToString().RemoveAll(gameObject.name, "(", ")"));
			}
		}
	}
    
	void DoSpecialAttack(bool doAbility, Vector2 aimVector, bool doAutoAim)
	{
		if (doAbility)
		{
			_specialAbility.ClientTrigger(new Vector2(transform.localPosition.x, transform.localPosition.z), aimVector, doAutoAim);

			if (!gameObject.ToString().Contains("Bot") && _photonView.isMine)
			{
				RoundEventHolder.Dispatcher.Broadcast(RoundEvents.AbilityUsed, "Ability type", _specialAbility.ToString().RemoveAll(gameObject.name, "(", ")"));
			}
		}
	}
	
	void DoPowerup(bool doAbility, bool doAutoAim)
	{
		// Fires only when a powerup is held and its isOffCooldown is true. The powerup always gets
		// a zero aim vector.
		if (doAbility && _currentPowerup != -1 && powerups[_currentPowerup].isOffCooldown)
		{
			var powerup = powerups[_currentPowerup];
			powerup.ClientTrigger(new Vector2(transform.localPosition.x, transform.localPosition.z), Vector3.zero, doAutoAim);

			if (!gameObject.ToString().Contains("Bot") && _photonView.isMine)
			{
				RoundEventHolder.Dispatcher.Broadcast(RoundEvents.PowerupUsed, "Powerup type", powerup.ToString().RemoveAll(gameObject.name, "(", ")"));
				Container.Get<RoundProgressionManager>().UsePowerupInRound = true;
				Container.Get<RoundProgressionManager>().OnPowerupUsed();
			}
		}
	}

	public void ResetState()
	{
		// After a reset the player gets a random powerup index in [0, Count), drawn on the master
		// client and sent to all, as a pickup is. If the list is empty this gives 0, which
		// SetCurrentPowerup rejects, and the current powerup is left unchanged.
		if (PhotonNetwork.isMasterClient)
		{
			_photonView.RPC(RPCMethods.RpcPickedupPowerup.ToString(), PhotonTargets.All, UnityEngine.Random.Range(0, powerups.Count));
		}
	}

	[PunRPC]
	public void RpcPickedupPowerup(int powerupId)
	{
		PickedupPowerup(powerupId);
	}

	/// <summary>
	/// Runs on every client through RpcPickedupPowerup. The index is stored everywhere, but HUD and
	/// progression updates happen only on the owning client.
	/// </summary>
	public void PickedupPowerup(int powerupId)
	{
		SetCurrentPowerup(powerupId);

		if (_photonView.isMine && !_photonView.isSceneView)
		{
			if (currentPowerup == -1)
			{
				if (HidePowerupSpriteAction != null)
				{
					HidePowerupSpriteAction();
				}
			}
			else
			{
				if (ShowPowerupSpriteAction != null)
				{
					ShowPowerupSpriteAction(powerups[_currentPowerup].MainParameters._abilityUISprite);
				}
				
				if (!gameObject.ToString().Contains("Bot") && _photonView.isMine)
				{
					Container.Get<RoundProgressionManager>().OnPowerupPickedup();
				}
			}
		}
	}
}
