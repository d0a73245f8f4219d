/*
 * Decides which of a fixed set of powerup boxes are showing. On the Photon master client,
 * FixedUpdate shows random hidden boxes whenever GameManager's frame reaches nextSpawnFrame.
 * PickedupPowerup hides a box and sends the player an RPC. The activePowerups flags are the shared
 * state: the stream writer sends them, other clients read them, and every client's FixedUpdate
 * turns changes into SetActive calls. StartSpawn must run before any spawning begins.
 */
using FurFight.Framework.Services;
using UnityEngine;

namespace FurFight.Framework.Managers {
    public class PowerupManager : Photon.PunBehaviour, IService {
        public GameObject[] _powerupGameObjects;
        
        private bool doSpawn = false;

        private int nextSpawnFrame = 0;

        [SerializeField]
        private float powerupRespawnTime = 5.0f; // Time to respawn in seconds
        
        /// <summary>
        /// Compared against an int loop counter, so a value such as 1.5 gives two spawns per round.
        /// </summary>
        [SerializeField]
        private float numberOfSpawns = 1.0f; // Number of powerups to spawn

        private bool[] activePowerups;
        /// <summary>
        /// The flags last applied to the objects, so FixedUpdate calls SetActive only when a slot
        /// changes.
        /// </summary>
        private bool[] prevActivePowerups;

        System.Type IService.ServiceType {
            get {
                return typeof(PowerupManager);
            }
        }

        /// <summary>
        /// Converts seconds to fixed steps, truncated; 5 s at a 0.02 s fixed step is 250 frames.
        /// </summary>
        private int powerupRespawnFrames {
            get { return (int)(powerupRespawnTime/Time.fixedDeltaTime); }
        }

        private int[] negOffsets;

        /// <summary>
        /// Registering in Awake lets Powerup.Start, which runs later, fetch this manager with
        /// Container.Get.
        /// </summary>
        public void Awake() {
            Container.AddOrReplace(this);
        }

        public void Start() {
            activePowerups = new bool[_powerupGameObjects.Length];
            prevActivePowerups = new bool[_powerupGameObjects.Length];
            negOffsets = new int[_powerupGameObjects.Length];

            for (int i = 0; i < _powerupGameObjects.Length; i++) {
                _powerupGameObjects[i].SetActive(false);
                _powerupGameObjects[i].GetComponent<Powerup>().powerupIndex = i;
            }
            for (int i = 0; i < activePowerups.Length; i++) {
                activePowerups[i] = false;
            }
        }

        public void FixedUpdate () {
            if (PhotonNetwork.isMasterClient && doSpawn && Container.Get<GameManager>().GetLocalFrame() >= nextSpawnFrame) {
                for (int j = 0; j < numberOfSpawns; j++) {
                    int offset = 0;
                    int negCounter = 0;
                    // Collects the indices of hidden slots; with slots [shown, hidden, hidden]
                    // this fills negOffsets with 1 and 2 and negCounter becomes 2.
                    for (int i = 0; i < activePowerups.Length; i++) {
                        if (!activePowerups[i]) {
                            negOffsets[negCounter++] = offset;
                        }
                        offset++;
                    }
                    if (negCounter == 0) {
                        continue;
                    }
                    // Int Random.Range excludes its upper bound, so only filled entries are
                    // picked; ShowPowerup marks the slot shown, so a later round of the j loop
                    // cannot pick it again.
                    int randomID = negOffsets[Random.Range(0, negCounter)];
                    ShowPowerup(randomID);
                }
                // Set even when no slot was free, so a full board waits a whole respawn delay
                // before trying again.
                nextSpawnFrame = Container.Get<GameManager>().GetLocalFrame() + powerupRespawnFrames;
            }
            
            for (int i = 0; i < activePowerups.Length; i++) {
                if (activePowerups[i] && !prevActivePowerups[i]) {
                    _powerupGameObjects[i].SetActive(true);
                    prevActivePowerups[i] = true;
                } else if(!activePowerups[i] && prevActivePowerups[i]) {
                    _powerupGameObjects[i].SetActive(false);
                    prevActivePowerups[i] = false;
                }
            }
        }

        public void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info) {
            if (stream.isWriting) {
                int size = activePowerups.Length;
                stream.Serialize(ref size);
                for (int i = 0; i < size; i++) {
                    bool b = activePowerups[i];
                    stream.Serialize (ref b);
                }
            } else {
                int size = 0;
                stream.Serialize(ref size);
                // Reads no more flags than this client has slots, so a longer list from the writer
                // cannot index past the array.
                size = Mathf.Min(size, activePowerups.Length);
                for (int i = 0; i < size; i++) {
                    bool b = false;
                    stream.Serialize (ref b);
                    activePowerups[i] = b;
                }
            }
        }

        private void ShowPowerup(int index) {
            activePowerups[index] = true;
            _powerupGameObjects[index].SetActive(true);
        }

        private void HidePowerup(int index) {
            activePowerups[index] = false;
            _powerupGameObjects[index].SetActive(false);
        }

        /// <summary>
        /// Returns true only when the master took the pickup; other clients get false and see the
        /// box hide once the synced flag arrives.
        /// </summary>
        public bool PickedupPowerup(int index, Collider other) {
            if (PhotonNetwork.isMasterClient && !other.GetComponent<PlayerStatus>().isDead) {
                HidePowerup(index);

                PlayerAbilities playerAbilities = other.GetComponent<PlayerAbilities>();
                int powerupApplied = Random.Range(0, playerAbilities.powerups.Count);
                other.GetComponent<PhotonView>().RPC(Constans.RPCMethods.RpcPickedupPowerup.ToString(), PhotonTargets.All, powerupApplied);

                return true;
            }
            return false;
            
        }

        /// <summary>
        /// The first spawn comes one full respawn delay after this call, not at once.
        /// </summary>
        public void StartSpawn() {
            doSpawn = true;
            nextSpawnFrame = Container.Get<GameManager>().GetLocalFrame() + powerupRespawnFrames;
        }

        public void StopSpawn(){
            doSpawn = false;
        }
    }
}
