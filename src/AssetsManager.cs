using UnityEngine;
using FurFight.Framework.Helpers;

/// <summary>
/// Singleton found in the scene, not created; instance stays null if no AssetsManager exists.
/// </summary>
public class AssetsManager : MonoBehaviour {

	static AssetsManager _instance;
	
	//Reset Values on Start ? for debugging
	public bool resetOnStart;


	AssetsManager(){
	}
	
	// Static singleton property
	public static AssetsManager instance
	{
		get 
		{
			// Instantiate manager if it does not exist
			if (_instance == null)
				_instance = FindObjectOfType(typeof(AssetsManager)) as AssetsManager;
			return _instance;
		}
	}
	

	//Purchase asset
	public bool BuyAsset(){
		return true;
	}

	//check if asset is bought
	public bool IsAssetBought(int character, string assetName){
		// Purchase key has the form "Asset_{character}_{assetName}", so character 2 with "Hat"
		// checks "Asset_2_Hat".
		if(SaverAndLoader.HasData("Asset_" + character + "_" + assetName))
			return true;
		return false;
	}


	//Resetting values
	public void ResetValues(){
		// Deletes every PlayerPrefs key, not just store data.
		PlayerPrefs.DeleteAll ();
		Debug.Log ("DELETED PLAYERPREFS. STORE VALUES SET TO DEFAULT.");
	}


	void Start(){
		if (resetOnStart) {
			ResetValues();
		}
	}
}
