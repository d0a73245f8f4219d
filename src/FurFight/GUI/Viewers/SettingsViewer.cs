/*
 * Runs the settings panel. Each change handler saves the chosen value through SaverAndLoader, and
 * video quality is also applied at once. Show loads the stored name, video quality, region and AI
 * setting into the controls and plays the open sound. Hide plays the close sound. A name change
 * saves the name, updates the global user name and sends a display-name command. Picking a region
 * other than Photon's current cloud region disconnects a moment later.
 */
using FurFight.Framework.Constans;
using FurFight.Framework.Data;
using FurFight.Framework.Helpers;
using FurFight.Framework.Server.Commands;
using FurFight.Framework.Server.Helpers;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace FurFight.GUI.Viewers {
    public sealed class SettingsViewer : BaseViewer {
        #region UnityMonoBehaviours
        [SerializeField] private InputField _inputNameChange;
        [SerializeField] private Toggle _musicToggle;
        [SerializeField] private Toggle _soundToggle;
        [SerializeField] private Button _ChangeNameButton;
        [SerializeField] private Dropdown _regionDropdown;
        [SerializeField] private Dropdown _videoSettingsDropdown;
        [SerializeField] private Dropdown _AISettingsDropdown;
        #endregion
        #region Fields
        /// <summary>
        /// The name saved as of the last Show; it stays null when no name has been saved.
        /// </summary>
        private string _defaultName;
        #endregion
        #region UnityEvents
        protected override void Awake() {
            base.Awake();
        }
        #endregion
        #region Overrides
        public override void Show() {
            base.Show();

            if(SaverAndLoader.HasData(GameConstants.PLAYER_NAME_KEY)) {
                _inputNameChange.text = SaverAndLoader.Load(GameConstants.PLAYER_NAME_KEY, string.Empty);
                _defaultName = _inputNameChange.text;
                _ChangeNameButton.interactable = false;
            }

            // The defaults are 2 for video, 0 for region and 0 for AI. Saving the loaded value
            // back makes sure each key exists after the first Show.
            int videoSettings = SaverAndLoader.Load(GameConstants.VIDEO_SETTINS_KEY, 2);
            _videoSettingsDropdown.value = videoSettings;
            SaverAndLoader.Save(GameConstants.VIDEO_SETTINS_KEY, videoSettings);

            int regionIndex = SaverAndLoader.Load(GameConstants.REGION_KEY, 0);
            _regionDropdown.value = regionIndex;
            SaverAndLoader.Save(GameConstants.REGION_KEY, regionIndex);

            int AISettings = SaverAndLoader.Load(GameConstants.AI_SETTINS_KEY, 0);
            _AISettingsDropdown.value = AISettings;
            SaverAndLoader.Save(GameConstants.AI_SETTINS_KEY, AISettings);

            SoundHelper.PlayOneShot("event:/menu/popupopen");
        }

        public override void Hide() {
            base.Hide();
            SoundHelper.PlayOneShot("event:/menu/popupclose");
        }
        #endregion
        #region EventHandlers
        public void OnNameInputChange() {
            string nameInput = _inputNameChange.text;

            // The button is enabled only when the text differs from the saved name. If no name was
            // saved, _defaultName is null, so any text, even empty, differs.
            if(_defaultName != nameInput) {
                _ChangeNameButton.interactable = true;
            }
            else {
                _ChangeNameButton.interactable = false;
            }
        }

        public void ChangeName() {
            string nameInput = _inputNameChange.text;
            SaverAndLoader.Save(GameConstants.PLAYER_NAME_KEY, nameInput);
            DataHelper.GlobalData.UserName = nameInput;
            new UpdateDisplayNameCommand().Execute();
        }

        public void OnVideoSettingsChange() {
            int qualitySettings = _videoSettingsDropdown.value;
            // The dropdown index is used directly as the quality level index.
            QualitySettings.SetQualityLevel(qualitySettings);
            SaverAndLoader.Save(GameConstants.VIDEO_SETTINS_KEY, qualitySettings);
        }

        public void OnAISettingsChange() {
            SaverAndLoader.Save(GameConstants.AI_SETTINS_KEY, _AISettingsDropdown.value);
        }

        public void OnRegionChange() {
            int regionIndex = _regionDropdown.value;
            SaverAndLoader.Save(GameConstants.REGION_KEY, regionIndex);
            // The dropdown index is compared with the enum's integer value, so the dropdown order
            // must follow the CloudRegion enum.
            if(regionIndex != (int)PhotonNetwork.networkingPeer.CloudRegion) {
                StartCoroutine(WaitForDropdownHide());
            }
        }

        public void OnControlsSettingsChange(int controlsIndex) {
            // Stored under a literal key rather than a GameConstants entry.
            SaverAndLoader.Save("controlsSettings", controlsIndex);
        }

        /// <summary>
        /// Waits 32 fixed updates, about 0.64 s at a 0.02 s fixed step, before disconnecting.
        /// </summary>
        IEnumerator WaitForDropdownHide() {
            for(int i = 0; i < 32; i++) {
                yield return new WaitForFixedUpdate();
            }
            PhotonNetwork.Disconnect();
        }

        public void OnMusicChange(bool setOn) {
            // Reads the toggle's own state rather than setOn, and stores it in
            // GameData.doScreenEffects.
            if(_musicToggle.isOn) {
                GameData.doScreenEffects = true;
            }
            else {
                GameData.doScreenEffects = false;
            }
        }

        public void OnSoundChange(bool setOn) {
        }
        #endregion
    }
}
