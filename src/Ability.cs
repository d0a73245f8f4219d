using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Photon;
using FurFight.Framework.Data;

using System;

/// <summary>
/// Every ability needs a PhotonView on the same object because the step methods read
/// photonView.isMine to decide which client moves the owner.
/// </summary>
[RequireComponent(typeof(PhotonView))]
public abstract class Ability : Photon.MonoBehaviour, IAbility		//abstract means base class
{

	[SerializeField]
	public Sprite _abilityUISprite;
	[HideInInspector]
	public PlayerStatus _abilityOwnerStatus;
	[HideInInspector]
	public Animator _animatorController;
	private PlayerVisuals _playerVisuals;
	private PlayerAbilities _playerAbilities;

	//global ability properties
	
	[SerializeField]
	public bool hasParticles;
	[SerializeField]
	public bool isPowerup;
	[SerializeField]
	public bool isInstant;
	[SerializeField]
	public float cooldown;
	[SerializeField]
	public bool normalizeAim;
	[SerializeField]
	public short abilityId;
	[HideInInspector]
	public Vector3 startPos;		//start calc when pressed
	[HideInInspector]
	public Vector3 startAimDirection;	//start calc when pressed
	[HideInInspector]
	public Vector3 currentPos;		//dynamic var used for calc position wise stuff
	[HideInInspector]
	public Vector3 currentAimDirection;	//dynamic var used for calc aim wise stuff

	private AbilityParameters mainParameters;

	private enum ControlsType {
		AutoAim,
		MovementAim,
		MovementAim2,
	};
	/// <summary>
	/// Never assigned in this class, so it keeps its default, AutoAim, and ClientTrigger always
	/// allows auto-aim unless a subclass changes it.
	/// </summary>
	private ControlsType controlsSetting;

	//Pass in the make-up of the ability through this list, which will then be executed in order
	//i.e. A ranged ability will probably look something like this...
	//WaitForSeconds (charge freeze or button hold), Projectile (damage/situation effects), BlinkParticles/MeshAbility etc.
	public List<IEnumerable> abilityComponents = new List<IEnumerable>();

	// Done to prevent players aiming on themselves
	private LayerMask _abilityLayerMask = 513;

	[SerializeField]
	public float autoAimAngle = 120f;

	[SerializeField]
	public float autoAimRange = 5f;

	public delegate void ServerDelegate(Vector3 pos, Vector3 aimDirection);
	public event ServerDelegate serverDelegate;

	public delegate void ScreenDelegate();
	public event ScreenDelegate screenDelegate;

	public delegate int GetLocalFrameDelegate();
	/// <summary>
	/// Static, so one subscriber supplies the frame counter for every ability; without a subscriber
	/// GetLocalFrame returns 0 for all of them.
	/// </summary>
	public static event GetLocalFrameDelegate GetLocalFrameAction;

	[HideInInspector]
	public int triggerFrame { get; set; }
	[HideInInspector]
	public bool isOffCooldown {
		// Cooldown is counted in fixed frames, not seconds. For example, triggered on frame 400
		// with 100 cooldown frames, it is off cooldown from frame 500 on.
		get { return triggerFrame + cooldownFrames <= GetLocalFrame(); }
	}
	[HideInInspector]
	public float cooldownShare {
		// Fraction of the cooldown that has passed, held in 0..1 for UI use. For example, 50
		// frames after the trigger with 100 cooldown frames gives 0.5.
		get { return Mathf.Clamp((float)(GetLocalFrame() - triggerFrame) / (float)cooldownFrames, 0f, 1f); }
	}
	private int cooldownFrames {
		// Truncates toward zero. For example, a 2 s cooldown with a 0.02 s fixed step gives 100
		// frames, and any cooldown shorter than one step gives 0.
		get { return (int)(MainParameters.cooldown / Time.fixedDeltaTime); }
	}

	public bool GetIsOffCooldown() {
		return isOffCooldown;
	}
	public float GetCooldownShare() {
		return cooldownShare;
	}

	public sealed class AbilityParameters {
		public Sprite _abilityUISprite;
		public bool hasParticles;
		public bool isPowerup;
		public bool isInstant;
		public float cooldown;
		public bool normalizeAim;
		public short abilityId;
		public float autoAimAngle;
		public float autoAimRange;
	};

	/// <summary>
	/// Built lazily on first read from the serialized fields, so later edits to those fields are
	/// not seen once this copy exists unless it is replaced through the setter.
	/// </summary>
	public AbilityParameters MainParameters {
		get {
			if (mainParameters == null) {
				mainParameters = new AbilityParameters();
				mainParameters._abilityUISprite = _abilityUISprite;
				mainParameters.hasParticles = hasParticles;
				mainParameters.isPowerup = isPowerup;
				mainParameters.isInstant = isInstant;
				mainParameters.cooldown = cooldown;
				mainParameters.normalizeAim = normalizeAim;
				mainParameters.abilityId = abilityId;
				mainParameters.autoAimAngle = autoAimAngle;
				mainParameters.autoAimRange = autoAimRange;
			}
			return mainParameters;
		}
		set {
			mainParameters = value;
		}
	}

	//Called from PlayerAbilities after instantiation to supply references within the Ability class: Do not put in Awake
	public virtual void Init() {
		_playerVisuals = this.gameObject.GetComponent<PlayerVisuals>();
		_playerAbilities = this.gameObject.GetComponent<PlayerAbilities>();
		_animatorController = this.gameObject.GetComponentInChildren<Animator>();
	}

	//ClientTrigger is what the PlayerController calls when the ability is cast!
	public virtual void ClientTrigger(Vector2 position, Vector2 aim, bool doAutoAim) {
		// The cooldown is only checked here; Trigger starts the cooldown by stamping triggerFrame,
		// so a call that skips this method bypasses the check.
		if (!isOffCooldown) {
			return;
		}
		// Covers ClientTrigger arriving before PlayerAbilities has called Init, since
		// _playerAbilities is needed just below.
		if (this._playerAbilities == null) {
			this.Init();
		}

		if (MainParameters.isPowerup) {
			_playerAbilities.RpcPickedupPowerup(-1);
		}

		// Auto-aim only replaces the stick aim for these two control types; MovementAim2 always
		// sends the raw aim.
		if (controlsSetting == ControlsType.AutoAim || controlsSetting == ControlsType.MovementAim) {
			if (doAutoAim) {
				aim = GetAutoAim(aim);
			}
		}

		if (this.serverDelegate != null) {
			// The 2D input is packed as x and y of a Vector3 with z set to 0, and Trigger later
			// unpacks it onto the ground plane.
			this.serverDelegate(new Vector3(position.x, position.y, 0f), new Vector3(aim.x, aim.y, 0f));
		}
		// Screen effects run only locally and only when the global setting allows them.
		if (GameData.doScreenEffects && this.screenDelegate != null) {
			this.screenDelegate();
		}
	}

	//Trigger is what the NetworkPlayerController calls when initialising the ability run at each player depending on photonView.isMine
	public void Trigger(Vector2 position, Vector2 aim) {
		// Stamping the frame here starts the cooldown on every client that runs Trigger, not only
		// the caster.
		triggerFrame = GetLocalFrame();
		// Maps the 2D input to the ground plane: input y becomes world z, and the height is fixed
		// at 1.
		startPos = new Vector3(position.x, 1f, position.y);		//startPos always equals the object's momentary position
		startAimDirection = new Vector3(aim.x, 0f, aim.y);		//startAimDirection is a normalized vector (normalised from the joystick input)
		// With normalizeAim off, the aim keeps its stick length, so steps that scale by
		// currentAimDirection, such as teleport and throw distance, travel a shorter distance for
		// a partial push.
		if (MainParameters.normalizeAim) {
			startAimDirection.Normalize();
		}
		// Steps read and update the current values, so each ability run begins from the start
		// values set here.
		currentPos = startPos;									//updating the dynamic variables to start
		currentAimDirection = startAimDirection;				//updating the dynamic variables to start

		StartCoroutine(DoAbility());
	}

	//runs through abilityComponents which is a list of all the things your ability could do. The abilities then execute depending on what you pass in. 
	public IEnumerator DoAbility() {
		for (int i = 0; i < abilityComponents.Count; i++) {
			// GetEnumerator is called afresh on every run, so the same step list can be replayed
			// on each cast.
			var currentAC = abilityComponents[i].GetEnumerator();
			while (currentAC.MoveNext()) {
				yield return currentAC.Current;
			}
		}
	}

	// Used by standard abilities to show their range
	public virtual void ShowMaxRangeAimer() { }

	// Used by standard abilities to tell the aimer where they should actually land after normalisation is done on aimDirection (!= Max Range)
	public virtual void ShowAimer(float aimX, float aimY) { }

	public virtual void HideAimer() {
		AimerGUI.instance.HideAllAimers();
	}

	// Receives an aim direction, raycasts enemies around the player and adjusts aim if needed. It is clamped by our aim GUI
	// Angle is the cone around the player that autoaim affects
	// Range is the max aim value + the max distance of auto aim
	public Vector2 GetAutoAim(Vector2 aim) {
		Collider[] enemies = Physics.OverlapSphere(transform.position, autoAimRange, this._abilityLayerMask);
		int team = -1;
		Transform closestEnemy = null;
		float closestAngle = float.MaxValue;
		Debug.Log("enemies found: " + enemies.Length);
		for (int i = 0; i < enemies.Length; i++) {
			if (enemies[i].transform.tag == "Player") {
				team = enemies[i].GetComponent<PlayerStatus>().team;
				// Teammates are skipped, including the owner, who shares the owner's team.
				if (team != _abilityOwnerStatus.team) {
					Vector2 direction = new Vector2(enemies[i].transform.position.x - this.transform.position.x, enemies[i].transform.position.z - this.transform.position.z);
					bool notDead = !enemies[i].GetComponent<PlayerStatus>().isDead;
					float angle = Vector2.Angle(aim, direction);
					if (notDead && angle < closestAngle && angle < autoAimAngle) {
						closestEnemy = enemies[i].transform;
						closestAngle = angle;
					}
				}
			}
		}
		if (closestEnemy != null) {
			Vector2 closestTarget = new Vector2(closestEnemy.position.x - this.transform.position.x, closestEnemy.position.z - this.transform.position.z);
			// Returned in aim units, with length 0..1. For example, with a range of 5, a target 3
			// units away gives length 0.6, and anything at 5 or beyond gives length 1.
			closestTarget = Vector2.ClampMagnitude(closestTarget, autoAimRange);
			closestTarget = closestTarget / autoAimRange;
			return closestTarget;
		}
		return aim;
	}


	//Ability components are the actual building blocks of the abilities here. 
	//These are the individual bits of the ability which we will look at reusing across abilities. 
	//A selection of ways to make the ability, combined with a few situation effects and a VFX handler should be able to build everything
	public IEnumerable CasttimeAC(float casttime) {                     //The ability casting (windup) time in seconds
		// Truncated to whole fixed frames. isCasting stays true for the whole wait and is cleared
		// only if this step runs to its end.
		int casttimeFrames = (int)(casttime / Time.fixedDeltaTime);
		_abilityOwnerStatus.isCasting = true;
		for (int i = 0; i < casttimeFrames; i++) {
			yield return new WaitForFixedUpdate();
		}
		_abilityOwnerStatus.isCasting = false;
	}

	public IEnumerable WaitAC(float waittime) {                        //The wait time in seconds
		int waittimeFrames = (int)(waittime / Time.fixedDeltaTime);
		for (int i = 0; i < waittimeFrames; i++) {
			yield return new WaitForFixedUpdate();
		}
	}

	/// <summary>
	/// Takes one frame so the animator can take the trigger before the next step runs.
	/// </summary>
	public IEnumerable AnimationTriggerAC(string animation) {			//The ability animation name in a string to trigger
		AnimationTrigger(animation);
		yield return null;
	}

	public void AnimationTrigger(string animation) {					//The ability animation name in a string to trigger
		_animatorController.SetTrigger(animation);
	}

	/// <summary>
	/// The three overloads only differ by defaults: a single event becomes a one-element array, and
	/// the delay defaults to 0.
	/// </summary>
	public IEnumerable SoundEffectAC(string soundEffect, float volume) {	// One sound to play
		StartCoroutine(SoundEffect(new string[] { soundEffect }, volume, 0f));
		yield return null;
	}
	public IEnumerable SoundEffectAC(string[] soundEffects, float volume) {                   //An array of sound effects in a string to trigger
		StartCoroutine(SoundEffect(soundEffects, volume, 0f));
		yield return null;
	}
	public IEnumerable SoundEffectAC(string[] soundEffects, float volume, float delay) {                   //An array of sound effects in a string to trigger
		StartCoroutine(SoundEffect(soundEffects, volume, delay));
		yield return null;
	}

	public IEnumerator SoundEffect(string[] soundEffects, float volume, float delay) {             //The sound effect triggering after the given delay
		int delayFrames = (int)(delay / Time.fixedDeltaTime);
		for (int i = 0; i < delayFrames; i++) {
			yield return new WaitForFixedUpdate();
		}

		// Exceptions from FMOD instance creation, for example an unknown event path, are logged
		// and not thrown, so a bad sound never stops the ability. Later sounds in the same array
		// are skipped after the first failure.
		try {
			for (int i = 0; i < soundEffects.Length; i++) {
				var myEvent = FMODUnity.RuntimeManager.CreateInstance(soundEffects[i]);
				myEvent.start();
			}
		} catch (Exception e) {
			Debug.Log(e);
		}
	}

	public IEnumerable ParticleEffectAC(int particleId, float duration) {        //ID of the particle effect to show for the player and how long to show it
		StartCoroutine(ParticleEffect(particleId, duration));
		yield return null;
	}

	public IEnumerator ParticleEffect(int particleId, float duration) {           //shows a particle on the player for the given duration

		int durationFrames = (int)(duration / Time.fixedDeltaTime);
		// The particle is shown at once and hidden after the duration; a duration under one fixed
		// step hides it in the same frame.
		_playerVisuals.ShowParticle(particleId);
		for (int i = 0; i < durationFrames; i++) {
			yield return new WaitForFixedUpdate();
		}
		_playerVisuals.HideParticle(particleId);
	}

	public IEnumerable TurnAC(float angle) {                          // The angle the player will aim by, automatically turns in the correct direction negative for left, positive for right
		// Rotates the current aim about the vertical axis by angle degrees. The result is
		// normalized, so a short stick aim becomes full length after turning.
		Vector3 newAimDirection = new Vector3(currentAimDirection.x * Mathf.Cos(angle * Mathf.Deg2Rad) - currentAimDirection.z * Mathf.Sin(angle * Mathf.Deg2Rad), 0, currentAimDirection.x * Mathf.Sin(angle * Mathf.Deg2Rad) + currentAimDirection.z * Mathf.Cos(angle * Mathf.Deg2Rad));
		currentAimDirection = newAimDirection.normalized;
		yield return null;
	}

	// currentPos & currentAim Direction functions are used in any autocasts columns which run off current values instead of start
	public IEnumerable UpdateAimAC(Vector3 aim) {                                      //This updates the aimDirection which is why we use currentAimDirection for everything from now on (the difference between start and current is the key part of currentAimDirection)
		currentAimDirection = aim;
		yield return null;
	}

	public IEnumerable UpdatePosAC(Vector3 pos) {                                      //This updates the position which is why we use currentPos for everything from now on (the difference between start and current is the key part of currentPos)
		currentPos = pos;
		yield return null;
	}

	// Parsing projectiles as an array means our abilities are flexible to simulate multiple projectiles with different trajectories
	// This function initialises the multiple projectiles from the array of projectiles as they need, the sub function so relies on private variables setup within the corresponding Ability.
	public IEnumerable ProjectileAC(GameObject[] projectiles, float[] projectileAngles, float projectileVelocity, float projectileRange, float projectileWidth, Action<IDamagable> AbilityEffect) {
		// Position and aim are copied at this moment, so later UpdatePosAC or TurnAC steps do not
		// steer projectiles already in flight.
		StartCoroutine(Projectile(currentPos, currentAimDirection, projectiles, projectileAngles, projectileVelocity, projectileRange, projectileWidth, AbilityEffect));
		yield return null;
	}

	//This function is the corresponding projectile function created within the Ability, this way it can have access to privates and call from other ACs
	//See Airblast.cs and how its defined. It is important that visual abilities are initialised placed within Ability classes.
	//The private here should handle all the logic grabs from within the Ability which are relevant for simulating the projectile(s) at all clients
	public IEnumerator Projectile(Vector3 pos, Vector3 aimDirection, GameObject[] projectiles, float[] projectileAngles, float projectileVelocity, float projectileRange, float projectileWidth, Action<IDamagable> AbilityEffect) {

		//Hits are abilities which collide with players
		List<IDamagable> hits = new List<IDamagable>();	// We only want the MasterClient to process any hits
		List<IDamagable> playersAlreadyHit = new List<IDamagable>();		//In case the projectile pierces, we only want the masterclient to resend hits on players who are hit

		PlayerStatus hitStatus = null;
		int hitTeam = -1;

		// Flight time in fixed frames. For example, a range of 10 at a velocity of 20 with a 0.02
		// s step gives 10 / 0.4 = 25 frames.
		int inAirFrames = (int)(projectileRange / (projectileVelocity * Time.fixedDeltaTime));

		bool[] activeProjectiles = new bool[projectiles.Length];
		for (int i = 0; i < projectiles.Length; i++) {
			projectiles[i].transform.localPosition = pos;
			// Each projectile fans out from the aim by its own yaw angle, so projectileAngles must
			// be at least as long as projectiles.
			projectiles[i].transform.localRotation = Quaternion.LookRotation(aimDirection) * Quaternion.Euler(0, projectileAngles[i], 0);
			projectiles[i].SetActive(true);
			activeProjectiles[i] = true;
		}
		//RAYCAST ALONG PROJECTILE PATH

		for (int n = 0; n < inAirFrames; n++) {
			for (int i = 0; i < projectiles.Length; i++) {
				if (activeProjectiles[i]) {
					projectiles[i].transform.localPosition = projectiles[i].transform.localPosition + (projectiles[i].transform.forward * projectileVelocity * Time.fixedDeltaTime);
					// Each frame casts slightly more than one frame of travel (a factor of 1.1) so
					// hits are not missed in the gap between steps.
					RaycastHit[] rayHits = Physics.SphereCastAll(projectiles[i].transform.localPosition, projectileWidth, projectiles[i].transform.forward, projectileVelocity * Time.fixedDeltaTime * 1.1f, _abilityLayerMask);
					foreach (RaycastHit rayHit in rayHits) {                 // if we hit anything. It could go through multiple objects
						if (rayHit.transform.tag == "Player") {              // and we hit a player
							// Only the master client records player hits, so AbilityEffect for
							// players runs only there. Tutorial dummies below are recorded on
							// every client.
							if (PhotonNetwork.isMasterClient) {		// we want only the superior client to find all hits (Everyone else will be notified from the server)
								hitTeam = rayHit.collider.GetComponent<PlayerStatus>().team;
								if (hitTeam != _abilityOwnerStatus.team) {  // make sure we aren't going to hit ourself
									hitStatus = rayHit.collider.GetComponent<PlayerStatus>();	// get the player
									if (!hits.Contains(hitStatus)) {
										hits.Add(hitStatus);							//Add hit to list of things to get hit by the ability
									}
								}
							}
						} else if (rayHit.transform.tag == "Tutorial") {
							TargetDummyObjective targetDummy = rayHit.collider.GetComponent<TargetDummyObjective>();
							hits.Add(targetDummy);
						} else {
							// We don't collide with low walls i.e. we will always be able to shoot OVER low walls
							if (rayHit.transform.tag == "LowWall") {
								continue;
							} else if (rayHit.transform.tag == "HighWall") {
								// A HighWall or any other untagged-for-pass-through collider stops
								// the projectile. With particles on, the object stays visible so
								// its effect can finish.
								activeProjectiles[i] = false;
								if (!MainParameters.hasParticles) {
									projectiles[i].gameObject.SetActive(false);
								}
							} else {
								activeProjectiles[i] = false;
								if (!MainParameters.hasParticles) {
									projectiles[i].gameObject.SetActive(false);
								}
							}
						}
					}
				}
			}
			// playersAlreadyHit makes a piercing projectile apply its effect once per target for
			// the whole flight, even across several projectiles.
			for (int i = 0; i < hits.Count; i++) {
				if (!playersAlreadyHit.Contains(hits[i])) {
					AbilityEffect(hits[i]);
					playersAlreadyHit.Add(hits[i]);
				}
			}
			yield return new WaitForFixedUpdate();				// we will need to handle the DC of the particle system too (In case masterclient is in a different position)
		}

		// In this instance we always wait for particles - mainly because our abilities should be simple, we don't want to involve a set number of particles and make sure their going to end etc. especially when we have dynamic abilities...
		StartCoroutine(WaitForParticles(50, 0, projectiles, true));
	}

	public IEnumerable MeleeAC(float[] raycastAngles, float abilityRange, Action<PlayerStatus> AbilityEffect) { // basic melee - create an array of raycast angles, the length here is important to create the width of the ability. If we pass in 1 raycast angle (0) it will result in a thin ray cast forwards. If we were to pass in -45, 0, 45 it would result in a 90 degree arc with the player in the centre
		StartCoroutine(Melee(currentPos, currentAimDirection, raycastAngles, abilityRange, AbilityEffect));
		yield return null;
	}

	public IEnumerator Melee(Vector3 pos, Vector3 aimDirection, float[] raycastAngles, float abilityRange, Action<PlayerStatus> AbilityEffect) {       // Melee functions are executed on all clients

		List<PlayerStatus> hits = new List<PlayerStatus>();								// We only want the MasterClient to process any hits
		List<PlayerStatus> playersAlreadyHit = new List<PlayerStatus>();		//In case the projectile pierces, we only want the masterclient to resend hits on players who are hit
		PlayerStatus hitStatus = null;
		int hitTeam = -1;
		for (int i = 0; i < raycastAngles.Length; i++) {                        // loop through the rays
			// Rays start from the pos argument, so a melee after a move fires from where the move
			// ended.
			RaycastHit[] rayHits = Physics.RaycastAll(pos, (Quaternion.Euler(0, raycastAngles[i], 0) * aimDirection), abilityRange, _abilityLayerMask);
			foreach (RaycastHit rayHit in rayHits) {                 // if we hit anything. It could go through multiple objects
				if (rayHit.transform.tag == "Player") {              // and we hit a player
					// As with projectiles, player hits are gathered only on the master client.
					if (PhotonNetwork.isMasterClient) {                     // we want only the superior client to find all hits (Everyone else will be notified from the server)
						hitTeam = rayHit.collider.GetComponent<PlayerStatus>().team;
						if (hitTeam != _abilityOwnerStatus.team) {      // make sure we aren't going to hit ourself
							hitStatus = rayHit.collider.GetComponent<PlayerStatus>();       // get the player
							// A player crossed by several rays is added more than once, and the
							// check below applies the effect to them only once.
							hits.Add(hitStatus);                        //Add hit to list of things to get hit by the ability
						}
					}
				} else {
					// We don't collide with low walls i.e. we will always be able to shoot OVER low walls
					if (rayHit.transform.tag == "LowWall") {
						continue;
					}
				}
			}
		}

		for (int i = 0; i < hits.Count; i++) {
			if (!playersAlreadyHit.Contains(hits[i])) {
				AbilityEffect(hits[i]);
				playersAlreadyHit.Add(hits[i]);
			}
		}
		// The whole melee resolves in a single frame.
		yield break;
	}

	public IEnumerable AoeAC(GameObject projectile, float startAoe, float aoe, float abilityDuration, Action<IDamagable> AbilityEffect) {  //Make an area of effect element on a given projectile
		StartCoroutine(Aoe(currentPos, currentAimDirection, projectile, startAoe, aoe, abilityDuration, AbilityEffect));
		yield return null;
	}

	public IEnumerator Aoe(Vector3 pos, Vector3 aimDirection, GameObject projectile, float startAoe, float aoe, float abilityDuration, Action<IDamagable> AbilityEffect) {       // Area functions are executed on all clients

		List<IDamagable> hits = new List<IDamagable>();											// We only want the MasterClient to process any hits
		List<IDamagable> playersAlreadyHit = new List<IDamagable>();							//In case the same player is hit multiple times in the area of effect

		PlayerStatus hitStatus = null;
		int hitTeam = -1;

		int abilityDurationFrames = (int)(abilityDuration / Time.fixedDeltaTime);

		Vector3 startScale = new Vector3(startAoe, 0.1f, startAoe);
		// Growth per fixed frame. For example, startAoe 1, aoe 3 and a 0.5 s duration at 0.02 s
		// give 25 frames and a step of 0.08.
		float expandStep = (aoe - startAoe) / abilityDurationFrames;

		// Placed at currentPos, not the pos argument, and set just above the ground.
		projectile.transform.localPosition = new Vector3(currentPos.x, 0.1f, currentPos.z);
		projectile.transform.localScale = startScale;
		projectile.transform.localRotation = Quaternion.LookRotation(aimDirection);
		projectile.SetActive(true);

		for (int n = 0; n < abilityDurationFrames; n++) {
			projectile.transform.localScale = new Vector3(startScale.x + (n * expandStep), 0.01f, startScale.z + (n * expandStep));
			// The hit radius follows the current visual scale, using half the x scale.
			Collider[] colliders = Physics.OverlapSphere(projectile.transform.localPosition, projectile.transform.localScale.x / 2f, _abilityLayerMask);
			foreach (Collider hit in colliders) {
				if (hit.transform.tag == "Player") {
					if (PhotonNetwork.isMasterClient) {		// we want only the superior client to find all hits (Everyone else will be notified from the server)
						hitTeam = hit.GetComponent<PlayerStatus>().team;
						if (hitTeam != _abilityOwnerStatus.team) {  // make sure we aren't going to hit ourself
							hitStatus = hit.GetComponent<PlayerStatus>();   // get the player
							hits.Add(hitStatus);
						}
					}
				} else if (hit.transform.tag == "Tutorial") {
					TargetDummyObjective targetDummy = hit.GetComponent<TargetDummyObjective>();
					hits.Add(targetDummy);
				}
			}
			// playersAlreadyHit keeps a target standing in the area from being hit every frame;
			// each is affected once per burst.
			for (int i = 0; i < hits.Count; i++) {
				if (!playersAlreadyHit.Contains(hits[i])) {
					AbilityEffect(hits[i]);
					playersAlreadyHit.Add(hits[i]);
				}
			}
			yield return new WaitForFixedUpdate();				// we will need to handle the DC of the particle system too (In case masterclient is in a different position)
		}

		// With particles on, the object stays active 64 more fixed frames so its effect can finish
		// before it is hidden.
		if (MainParameters.hasParticles) {
			for (int i = 0; i < 64; i++) {
				yield return new WaitForFixedUpdate();
			}
		}
		projectile.SetActive(false);
	}

	// We pass an amount of distance to move, Our velocity value is calculated BEFORE the ability is passed in!
	public IEnumerable MoveAC(float moveRange, float moveVelocity, GameObject effect) {
		// Dash length in fixed frames. For example, a range of 4 at a velocity of 10 with a 0.02 s
		// step gives 20 frames.
		int moveDurationFrames = (int)(moveRange / (moveVelocity * Time.fixedDeltaTime));
		// Only the owning client sets the charge state; other clients follow its synced position.
		if (photonView.isMine) {
			_abilityOwnerStatus.isCharge = true;
			// chargeDirection is the per-frame step, so its length is velocity times the fixed
			// step.
			_abilityOwnerStatus.chargeDirection = currentAimDirection * Time.fixedDeltaTime * moveVelocity;
		}
		for (int i = 0; i < moveDurationFrames; i++) {
			// currentPos tracks the real body each frame so later steps start from where the dash
			// ended.
			currentPos = this.transform.position;
			yield return new WaitForFixedUpdate();
		}
		if (photonView.isMine) {
			_abilityOwnerStatus.isCharge = false;
			_abilityOwnerStatus.chargeDirection = Vector3.zero;
		}
		// Toggling the effect off then on restarts it even if it was still playing from a previous
		// use.
		if (effect.activeSelf) {
			effect.SetActive(false);
		}
		effect.SetActive(true);
		effect.transform.position = _abilityOwnerStatus.transform.position;
	}

	public IEnumerable JumpAC(float moveRange, float moveVelocity, float areaOfEffect, GameObject effect, Action<IDamagable> AbilityEffect) {
		int moveDurationFrames = (int)(moveRange / (moveVelocity * Time.fixedDeltaTime));
		PlayerStatus hitStatus = null;
		int hitTeam = -1;
		List<IDamagable> hits = new List<IDamagable>();
		List<IDamagable> playersAlreadyHit = new List<IDamagable>();
		if (photonView.isMine) {
			_abilityOwnerStatus.isCharge = true;
			_abilityOwnerStatus.chargeDirection = currentAimDirection * Time.fixedDeltaTime * moveVelocity;
		}
		for (int i = 0; i < moveDurationFrames; i++) {
			currentPos = this.transform.position;
			yield return new WaitForFixedUpdate();
		}
		if (photonView.isMine) {
			_abilityOwnerStatus.isCharge = false;
			_abilityOwnerStatus.chargeDirection = Vector3.zero;
		}
		// The landing burst is taken once, around the final position after the jump.
		Collider[] colliders = Physics.OverlapSphere(currentPos, areaOfEffect, _abilityLayerMask);
		foreach (Collider hit in colliders) {
			if (hit.transform.tag == "Player") {
				hitTeam = hit.GetComponent<PlayerStatus>().team;
				// Player hits are collected only on the master client, while dummies are collected
				// on every client.
				if (hitTeam != _abilityOwnerStatus.team && PhotonNetwork.isMasterClient) {  // make sure we aren't going to hit ourself
					hitStatus = hit.GetComponent<PlayerStatus>();   // get the player
					hits.Add(hitStatus);
				}
			} else if (hit.transform.tag == "Tutorial") {
				TargetDummyObjective targetDummy = hit.GetComponent<TargetDummyObjective>();
				hits.Add(targetDummy);
			}
		}
		for (int i = 0; i < hits.Count; i++) {
			AbilityEffect(hits[i]);
		}

		if (effect.activeSelf) {
			effect.SetActive(false);
		}
		effect.SetActive(true);
		effect.transform.localPosition = new Vector3(currentPos.x, 0.2f, currentPos.z);
	}

	public IEnumerable ChargeAC(float[] raycastAngles, float chargeRange, float chargeVelocity, Action<IDamagable> AbilityEffect) {
		List<IDamagable> hits = new List<IDamagable>();                         // We only want the MasterClient to process any hits
		List<IDamagable> playersAlreadyHit = new List<IDamagable>();			//In case the projectile pierces, we only want the masterclient to resend hits on players who are hit
		PlayerStatus hitStatus = null;
		int hitTeam = -1;
		int chargeDurationFrames = (int)(chargeRange / (chargeVelocity * Time.fixedDeltaTime));
		if (photonView.isMine) {
			_abilityOwnerStatus.isCharge = true;
			// Unlike MoveAC and JumpAC, the step is stored as a 2D x,z pair here.
			_abilityOwnerStatus.chargeDirection = new Vector2(currentAimDirection.x, currentAimDirection.z) * Time.fixedDeltaTime * chargeVelocity;
		}
		// The ray origin advances by its own fixed step each frame, separate from the owner's real
		// position.
		Vector3 currentChargePos = currentPos;
		bool breakAbility = false;
		for (int i = 0; i < chargeDurationFrames; i++) {
			if (breakAbility) {
				break;
			}
			for (int n = 0; n < raycastAngles.Length; n++) {                        // loop through the rays
				// Each ray probes 1.5 units ahead of the moving origin along its fanned angle.
				RaycastHit[] rayHits = Physics.RaycastAll(currentChargePos, (Quaternion.Euler(0, raycastAngles[n], 0) * currentAimDirection), 1.5f, this._abilityLayerMask);
				foreach (RaycastHit rayHit in rayHits) {            // if we hit anything, could go through multiple
					if (rayHit.transform.tag == "Player") {          // and we hit a player
						if (PhotonNetwork.isMasterClient) {                 // we want only the superior client to find all hits (Everyone else will be notified from the server)
							hitTeam = rayHit.collider.GetComponent<PlayerStatus>().team;
							if (hitTeam != _abilityOwnerStatus.team) {  // make sure we aren't going to hit ourself
								hitStatus = rayHit.collider.GetComponent<PlayerStatus>();       // get the player
								if (!hits.Contains(hitStatus)) {
									hits.Add(hitStatus);                    //Add hit to list of things to get hit by the ability
								}
							}
						}
					} else if (rayHit.transform.tag == "Tutorial") {
						TargetDummyObjective targetDummy = rayHit.collider.GetComponent<TargetDummyObjective>();
						hits.Add(targetDummy);
					} else if (rayHit.transform.tag == "LowWall") {
						breakAbility = true;
					} else if (rayHit.transform.tag == "HighWall") {
						breakAbility = true;
					} else {
						breakAbility = true;
					}
				}
			}
			for (int n = 0; n < hits.Count; n++) {
				if (!playersAlreadyHit.Contains(hits[n])) {
					AbilityEffect(hits[n]);
					playersAlreadyHit.Add(hits[n]);
				}
			}
			currentChargePos += currentAimDirection * Time.fixedDeltaTime * chargeVelocity;
			// currentPos follows the real body, so steps after the charge start where it ended.
			currentPos = this.transform.position;
			yield return new WaitForFixedUpdate();
		}
		if (photonView.isMine) {
			_abilityOwnerStatus.isCharge = false;
			_abilityOwnerStatus.chargeDirection = Vector3.zero;
		}
	}

	public IEnumerable TeleportAC(float teleportRange) {			//This teleports a given distance away
		if (photonView.isMine) {
			// Only the owner moves its transform; every client updates currentPos so later steps
			// agree. The moved transform is set to height 0, while currentPos keeps height 1.
			this.transform.position = new Vector3(currentPos.x + currentAimDirection.x * teleportRange, 0, currentPos.z + currentAimDirection.z * teleportRange);
		}
		currentPos = new Vector3(currentPos.x + currentAimDirection.x * teleportRange, 1, currentPos.z + currentAimDirection.z * teleportRange);
		yield return null;
	}

	/* ---------------THROW FUNCTIONALITY------------- */
	// Throws the projectile in an arc over the given range and air time, then after the delay hits everything within the area of effect at the landing point
	public IEnumerable ThrowAC(GameObject projectile, GameObject explosion, GameObject handEffect, float throwRange, float airTime, float delayTime, float areaOfEffect, Action<IDamagable> AbilityEffect) {
		StartCoroutine(Throw(currentPos, currentAimDirection, projectile, explosion, handEffect, throwRange, airTime, delayTime, areaOfEffect, AbilityEffect));
		yield return null;
	}

	public IEnumerator Throw(Vector3 pos, Vector3 aimDirection, GameObject projectile, GameObject explosion, GameObject handEffect, float throwRange, float airTime, float delayTime, float areaOfEffect, Action<IDamagable> AbilityEffect) {
		if (handEffect.activeSelf) {
			handEffect.SetActive(false);
		}
		handEffect.SetActive(true);

		// Clearing and deactivating first lets a throw restart cleanly while the previous one is
		// still visible.
		if (projectile.activeSelf) {					//We need to clear the particles and reposition the mesh so reactivate
			projectile.GetComponent<ParticleSystem>().Clear();
			projectile.SetActive(false);
		}

		//Hits are abilities which get thrown
		List<IDamagable> hits = new List<IDamagable>();	// We only want the MasterClient to process any hits
		List<IDamagable> playersAlreadyHit = new List<IDamagable>();		//In case the projectile pierces, we only want the masterclient to resend hits on players who are hit
		PlayerStatus hitStatus = null;
		int hitTeam = -1;
		// Air and delay times are truncated to whole fixed frames.
		int airFrames = (int)(airTime / Time.fixedDeltaTime);
		int delayFrames = (int)(delayTime / Time.fixedDeltaTime);
		// The throw starts one unit lower than currentPos, which sits at height 1.
		Vector3 startThrowPos = pos - new Vector3(0f, 1f, 0f);
		Vector3 endThrowPos = startThrowPos + (throwRange * aimDirection);
		// Per-frame ground step. For example, a range of 6 and 0.6 s air time at 0.02 s give 30
		// frames and 0.2 units per frame along the aim. An air time under one fixed step gives 0
		// frames and divides by zero here.
		Vector3 moveStep = (endThrowPos - startThrowPos) / airFrames;
		StopCoroutine("ProjectilePath");

		//RAYCAST ALONG PROJECTILE PATH

		projectile.transform.localPosition = (startThrowPos);
		projectile.transform.localScale = new Vector3(1f, 1f, 1f);
		projectile.transform.rotation = Quaternion.LookRotation((endThrowPos - startThrowPos).normalized);
		projectile.SetActive(true);
		projectile.GetComponent<ParticleSystem>().Play();

		// The flight is animated in its own coroutine, while this one just waits the same number
		// of frames.
		StartCoroutine(ProjectilePath(projectile, airFrames, moveStep));

		for (int n = 0; n < airFrames; n++) {
			yield return new WaitForFixedUpdate();				// we will need to handle the DC of the particle system too (In case masterclient is in a different position)
		}
		// In this instance we always wait for particles - mainly because our abilities should be simple, we don't want to involve a set number of particles and make sure their going to end etc. especially when we have dynamic abilities...
		StartCoroutine(WaitForParticles(40, new GameObject[] { projectile }, true));

		for (int n = 0; n < delayFrames; n++) {
			yield return new WaitForFixedUpdate();				// we will need to handle the DC of the particle system too (In case masterclient is in a different position)
		}

		// Hits are gathered around the projectile's position after the delay, not around
		// endThrowPos, where the explosion is shown.
		Collider[] colliders = Physics.OverlapSphere(projectile.transform.localPosition, areaOfEffect, this._abilityLayerMask);
		foreach (Collider hit in colliders) {
			if (hit.transform.tag == "Player") {
				hitTeam = hit.GetComponent<PlayerStatus>().team;
				if (hitTeam != _abilityOwnerStatus.team && PhotonNetwork.isMasterClient) {	// we want only the superior client to find all hits (Everyone else will be notified from the server)
					hitStatus = hit.GetComponent<PlayerStatus>();	// get the player
					hits.Add(hitStatus);
				}
			} else if (hit.transform.tag == "Tutorial") {
				TargetDummyObjective targetDummy = hit.GetComponent<TargetDummyObjective>();
				hits.Add(targetDummy);
			}
		}
		for (int i = 0; i < hits.Count; i++) {
			AbilityEffect(hits[i]);
		}

		if (explosion.activeSelf) {
			explosion.SetActive(false);
		}
		explosion.SetActive(true);
		explosion.transform.localPosition = endThrowPos;
	}

	/// <summary>
	/// Moves the projectile along the ground step each frame and sets its height from a sine curve:
	/// rising from startHeight for the first half and then a second curve toward impactHeight, with
	/// negatives held at 0 before the square root.
	/// </summary>
	private IEnumerator ProjectilePath(GameObject projectile, float airFrames, Vector3 moveStep) {
		float maxHeight = 4;
		float impactHeight = 0;
		float startHeight = this.transform.position.y + 0.5f;
		float currentHeight = startHeight;
		float halftime = airFrames / 2f;
		float upHeight = maxHeight - currentHeight;
		float downHeight = maxHeight - impactHeight;
		for (int n = 0; n < airFrames; n++) {

			projectile.transform.localPosition += moveStep;
			if (n <= (airFrames / 2)) {
				currentHeight = startHeight + (Mathf.Sin(n / halftime * Mathf.PI / 2) * upHeight);
			} else {
				currentHeight = (Mathf.Sin(n / halftime * Mathf.PI / 2) * downHeight);
			}

			if (currentHeight < 0)
				currentHeight = 0;

			projectile.transform.localPosition = new Vector3(projectile.transform.localPosition.x, Mathf.Sqrt(currentHeight), projectile.transform.localPosition.z);
			yield return new WaitForFixedUpdate();
		}
	}

	public IEnumerable BuffAC(float duration, Action<PlayerStatus> AbilityEffect) {
		DoBuff(duration, AbilityEffect);
		yield return null;
	}

	public void DoBuff(float duration, Action<PlayerStatus> AbilityEffect) {
		// The buff is applied only on the master client; other clients get the result through
		// whatever the effect syncs.
		if (PhotonNetwork.isMasterClient) {
			AbilityEffect(_abilityOwnerStatus);
		}
	}
	// Due to our abilities possibly being needed before we want the particles to end, we should use this one frame duration wait function consistently to stop any accidental further behaviour
	public IEnumerator WaitForParticles(int frameDuration, GameObject[] projectiles, bool turnOffProjectile) {
		StartCoroutine(WaitForParticles(frameDuration, frameDuration, projectiles, turnOffProjectile));
		yield return null;
	}
	public IEnumerator WaitForParticles(int frameDuration, int projectileDuration, GameObject[] projectiles, bool turnOffProjectile) {
		if (MainParameters.hasParticles) {
			bool turnOffProjectileOnly = true;
			// The first three frames are always waited before anything is hidden, which is why
			// both counts are offset by 3.
			for (int i = 0; i < 3; i++) {
				yield return new WaitForFixedUpdate();
			}
			for (int i = 0; i < frameDuration - 3; i++) {
				// After projectileDuration frames, the last child (the projectile visual) is
				// hidden once, leaving the other children, such as trails, to finish.
				if (i > projectileDuration - 3 && turnOffProjectileOnly) {
					for (int j = 0; j < projectiles.Length; j++) {
						int childCount = projectiles[j].transform.childCount;
						// Every projectile must have at least one child, or GetChild(-1) throws.
						projectiles[j].transform.GetChild(childCount - 1).gameObject.SetActive(false);
					}
					turnOffProjectileOnly = false;
				}
				yield return new WaitForFixedUpdate();
			}

			for (int i = 0; i < projectiles.Length; i++) {
				// Child 0 is switched back on after the wait.
				projectiles[i].transform.GetChild(0).gameObject.SetActive(true);
			}
		}
		if (turnOffProjectile) {
			for (int i = 0; i < projectiles.Length; i++) {
				projectiles[i].gameObject.SetActive(false);
			}
		}
		// Reactivate the projectile visual (the last child) so it is ready for the next use
		for (int j = 0; j < projectiles.Length; j++) {
			int childCount = projectiles[j].transform.childCount;
			projectiles[j].transform.GetChild(childCount - 1).gameObject.SetActive(true);
		}
	}

	public int GetLocalFrame() {
		// Without a subscriber the frame is always 0, so triggerFrame is 0 and the cooldown reads
		// as if no time has passed since the trigger.
		if (GetLocalFrameAction != null) {
			return GetLocalFrameAction();
		}
		return 0;
	}
}
