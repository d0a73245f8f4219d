/*
 * In Start, loads the saved name, quality, region, AI and controls choices into the UI. ChangeName
 * saves the name, and the video, AI, region and controls handlers save their choices under the
 * same keys. Saved numbers pick toggles by position, so array order must match what was stored.
 * OnNameInputChange enables the name button only while the text differs from the name loaded at
 * start. Picking a region other than Photon's current cloud region disconnects after a short wait.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using FurFight.Framework.Data;
using FurFight.Framework.Constans;
using FurFight.Framework.Helpers;
using FurFight.Framework.Server.Commands;
using FurFight.Framework.Server.Helpers;

public class Settings : MonoBehaviour
{
	public InputField _inputNameChange;
	public Toggle _musicToggle;
	public Toggle _soundToggle;
	public Button _ChangeNameButton;
	public Dropdown _regionDropdown;

	public ToggleGroup _videoSettingsToggleGroup;
	public Toggle[] _videoSettingsToggles;

	public ToggleGroup _AISettingsToggleGroup;
	public Toggle[] _AISettingsToggles;

	public ToggleGroup _ControlsSettingsToggleGroup;
	public Toggle[] _ControlsSettingsToggles;

	/// <summary>
	/// Set from the saved name in Start; it stays null when none was saved, so OnNameInputChange
	/// then enables the button for any text, even empty.
	/// </summary>
	private string _defaultName;

	void Start()
	{
		
		if (SaverAndLoader.HasData (GameConstants.PLAYER_NAME_KEY))
		{
			_inputNameChange.text = SaverAndLoader.Load (GameConstants.PLAYER_NAME_KEY, string.Empty);
			_defaultName = _inputNameChange.text;
			_ChangeNameButton.interactable = false;
		}

		if(SaverAndLoader.HasData(GameConstants.VIDEO_SETTINS_KEY))
		{
			int curQuality = SaverAndLoader.Load (GameConstants.VIDEO_SETTINS_KEY, 0);
			Debug.Log ("cur quality: " + curQuality);
			// The saved number is used directly as an array index, so it must lie within
			// _videoSettingsToggles or this throws.
			_videoSettingsToggles [curQuality].isOn = true;
		}

        if (SaverAndLoader.HasData(GameConstants.REGION_KEY))
        {
            int curRegion = SaverAndLoader.Load(GameConstants.REGION_KEY, 0);
            Debug.Log("cur region: " + curRegion);
            _regionDropdown.value = curRegion;
        }

		if(SaverAndLoader.HasData(GameConstants.AI_SETTINS_KEY))
		{
			int curDiff = SaverAndLoader.Load (GameConstants.AI_SETTINS_KEY, 0);
			Debug.Log ("AI setting: " + curDiff);
			_AISettingsToggles [curDiff].isOn = true;
		}

		if(SaverAndLoader.HasData("controlsSettings"))
		{
			int curControlsSettings = SaverAndLoader.Load ("controlsSettings", 0);
			Debug.Log ("Controls setting: " + curControlsSettings);
			_ControlsSettingsToggles [curControlsSettings].isOn = true;
		}
	}



	public void OnNameInputChange()
	{
		string name = _inputNameChange.text.ToString();

		if(_defaultName != name)
		{
			_ChangeNameButton.interactable = true;
		}
		else
		{
			_ChangeNameButton.interactable = false;
		}
	}

	public void ChangeName()
	{
		string newUserName = _inputNameChange.text;

		SaverAndLoader.Save( GameConstants.PLAYER_NAME_KEY, newUserName );

		DataHelper.GlobalData.UserName = newUserName;

		new UpdateDisplayNameCommand().Execute();
	}

	public void OnVideoSettingsChange(int qualityIndex)
	{
		QualitySettings.SetQualityLevel (qualityIndex, applyExpensiveChanges: true);
		SaverAndLoader.Save (GameConstants.VIDEO_SETTINS_KEY, qualityIndex);
	}

	public void OnAISettingsChange(int difficultyIndex)
	{
		SaverAndLoader.Save (GameConstants.AI_SETTINS_KEY, difficultyIndex);
	}

	public void OnRegionChange()
	{
        int curRegion = _regionDropdown.value;
        SaverAndLoader.Save(GameConstants.REGION_KEY, curRegion);

        // Compares the dropdown index with the numeric value of Photon's region enum, so the
        // dropdown options must follow that enum's order.
        if (curRegion != (int)PhotonNetwork.networkingPeer.CloudRegion)
        {
            StartCoroutine(WaitForDropdownHide());
        }
	}

	public void OnControlsSettingsChange(int controlsIndex)
	{
		SaverAndLoader.Save ("controlsSettings", controlsIndex);
	}

	IEnumerator WaitForDropdownHide()
	{
		// Waits 32 physics steps; with Unity's default 0.02 s fixed timestep that is about 0.64 s
		// before disconnecting.
		for(int i = 0; i < 32; i ++)
		{
			yield return new WaitForFixedUpdate ();
		}

		PhotonNetwork.Disconnect ();
	}

	public void OnMusicChange(bool setOn)
	{
		// Reads the toggle's own state rather than setOn, and stores it in
		// GameData.doScreenEffects.
		if (_musicToggle.isOn)
		{
			GameData.doScreenEffects = true;
		}
		else
		{
			GameData.doScreenEffects = false;
		}
	}

	public void OnSoundChange(bool setOn)
	{
		if (_soundToggle.isOn) 
		{
		} 
		else 
		{
		}
	}
}
