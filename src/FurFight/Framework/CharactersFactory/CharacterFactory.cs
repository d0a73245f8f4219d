// CharacterFactory.cs is for setting up cosmetics.

using System.Collections.Generic;
using System.Linq;
using FurFight.OtherScripts.GUIExtensions;
using UnityEngine;

namespace FurFight.Framework.CharactersFactory
{

	/// <summary>
	/// Builds characters and attaches their skins, helmets and weapons. It is reached through the
	/// static instance property, so one instance per scene is expected.
	/// </summary>
	public class CharacterFactory : MonoBehaviour
	{

		//Characters members
		[System.Serializable]
		public class CharacterStruct
		{

			//Character ID
			public int characterID;

			//Character Store ID
			public string storeID;

			//Character name
			public string characterName;

			//Character object
			public GameObject characterObject;

			//Character animator object
			public GameObject animatorOnlyObject;

			//Renderer path for shared materials.
			public string rendererPath;

		}

		[System.Serializable]
		public class HelmetStruct
		{

			//Asset id (For Unity system. This id not ever changes cause of random and potentially randoms)
			public int assetID;

			//Helmet Store ID
			public string storeID;

			//Helmet nem
			public string helmetName;

			//Helmet object
			public GameObject helmeObject;

			//Character list for generatra helmet
			public CharactersList selectedCharacter;
		}

		[System.Serializable]
		public class WeaponStruct
		{

			//Asset id (For Unity system. This id not ever changes cause of random and potentially randoms)
			public int assetID;

			//Weapon Store ID
			public string storeID;

			//Weapon name
			public string weaponName;

			//Weapon object
			public GameObject weaponObject;

			//Character list for generatra weapon
			public CharactersList selectedCharacter;
		}

		/// <summary>
		/// All is 0, so it is the value a new helmet or weapon entry starts with.
		/// </summary>
		public enum CharactersList
		{
			All,
			_Lemur,
			_SlowLoris,
			_RedPanda,
			_Meerkat,
			Echidnas,
			Leopard,
			PolarBear
		};

		[Header("Characters list")]
		public CharacterStruct[] characters;

		//Helmets
		[Header("Hats list")]
		public HelmetStruct[] helmets;

		//Weapons
		[Header("Weapons list")]
		public WeaponStruct[] weapons;
	
		//Wrapper objects for clothing and weapon positioning in characters
		[Header("These are used only in podium scene.")]
		[Space(10)]
		public GameObject[] characterWrappers;

		//Animator objects
		public GameObject[] animatorObjects;

		//Animaton parent object
		public GameObject animationWrapper;

		/// <summary>
		/// Each SetHelmet or SetWeapon call overwrites these, so they only ever hold the most
		/// recently created item.
		/// </summary>
		private GameObject createdHelmet = null;
		private GameObject createdWeapon = null;
		[HideInInspector] public int selectedCharacter;
		[HideInInspector] public int selectedWeapon;
		[HideInInspector] public int selectedHat;
		[HideInInspector] public int characterID;
		[HideInInspector] public int weaponID;
		[HideInInspector] public int hatID;
		[HideInInspector] public GameObject hatAsset;
		[HideInInspector] public GameObject weaponAsset;
		public List<AssetData> dataList;
		[HideInInspector] public string hatPath = string.Empty;
		[HideInInspector] public string weaponPath = string.Empty;
	
		//////////////////////////////////////////////////////////
		//Singleton object for this manager.
		//Do not use more than one instance of this class.
		private static CharacterFactory _instance;

		private CharacterFactory()
		{
		}

		public static CharacterFactory instance
		{
			get
			{
				// A missing or destroyed instance compares equal to null in Unity, which triggers
				// a new scene search. If none exists, null is returned.
				if (_instance == null)
				{
					_instance = FindObjectOfType(typeof(CharacterFactory)) as CharacterFactory;
				}

				return _instance;
			}
		}

		//////////////////////////////////////////////////////////
		//Create an instance of character object.
		//Use it in the main menu in the character switching part of the game.
		public GameObject CreateCharacter(string characterName, string skinId, string helmetId, string weaponId, int[] powerupIds, Vector3 position, Quaternion orientation, bool isAnimationOnlyCharacter)
		{
			GameObject character;
			// characterName must match an entry exactly. With no match, FirstOrDefault gives null
			// and the field access throws.
			if (isAnimationOnlyCharacter)
			{
				character = Instantiate(characters.FirstOrDefault(c => c.characterName == characterName).animatorOnlyObject, position, orientation);
			}
			else
			{
				character = Instantiate(characters.FirstOrDefault(c => c.characterName == characterName).characterObject, position, orientation);
			}

			return UpdateCharacter(character, characterName, skinId, helmetId, weaponId, powerupIds, position, orientation);
		}

		/// <summary>
		/// Applies skin, then helmet, then weapon. Each call instantiates new helmet and weapon
		/// objects, so calling it twice on one character attaches two of each.
		/// </summary>
		public GameObject UpdateCharacter(GameObject character, string characterName, string skinId, string helmetId, string weaponId, int[] powerups, Vector3 position, Quaternion orientation)
		{
			SetSkin(character, characterName, skinId);
			SetHelmet(character, characterName, helmetId);
			SetWeapon(character, characterName, weaponId);
			return character;
		}

		private void SetSkin(GameObject character, string characterName, string skinId)
		{
			// A null or empty skinId leaves the prefab's materials untouched.
			if (!string.IsNullOrEmpty(skinId))
			{
				CharacterStruct characterStruct = characters.FirstOrDefault(c => c.characterName == characterName);
				var records = ValviLix.UnityDatabase.UDB.RuntimeInstance.GetTable<Data.Records.SkinMaterialsRecord>().Records;

				// The body uses rendererPath and the eyes use rendererPath + "_eyes". Both
				// children must exist, and both materials come from the same skin record.
				character.transform.Find(characterStruct.rendererPath).GetComponent<SkinnedMeshRenderer>().material = records.FirstOrDefault(r => r.ItemId == skinId).Body;
				character.transform.Find(characterStruct.rendererPath + "_eyes").GetComponent<SkinnedMeshRenderer>().material = records.FirstOrDefault(r => r.ItemId == skinId).Eyes;
			}
		}

		private void SetHelmet(GameObject character, string characterName, string helmetId)
		{
			// An empty id and "Helmet000" both mean no helmet is attached.
			if (!string.IsNullOrEmpty(helmetId) && helmetId != "Helmet000")
			{
				HelmetStruct targetHelmet = helmets.FirstOrDefault(h => h.storeID == helmetId);

				// This is the character's index in the characters array, not its characterID
				// field. dataList entries must use that same index, and an unknown name gives -1.
				int characterId = characters.ToList().IndexOf(characters.FirstOrDefault(c => c.characterName == characterName));

				AssetData currentData = dataList.FirstOrDefault(d => d.assetID == targetHelmet.assetID && d.characterID == characterId);

				createdHelmet = Instantiate(targetHelmet.helmeObject);
				createdHelmet.transform.SetParent(character.transform.Find(currentData.hatPath));
				createdHelmet.transform.localPosition = new Vector3(currentData.posX, currentData.posY, currentData.posZ);
				createdHelmet.transform.localRotation = Quaternion.Euler(new Vector3(currentData.rotX, currentData.rotY, currentData.rotZ));
				createdHelmet.transform.localScale = new Vector3(currentData.scaX, currentData.scaY, currentData.scaZ);
			}
		}

		private void SetWeapon(GameObject character, string characterName, string weaponId)
		{
			if (!string.IsNullOrEmpty(weaponId))
			{
				WeaponStruct targetWeapon = weapons.FirstOrDefault(w => w.storeID == weaponId);

				int characterId = characters.ToList().IndexOf(characters.FirstOrDefault(c => c.characterName == characterName));

				AssetData currentData = dataList.FirstOrDefault(d => d.assetID == targetWeapon.assetID && d.characterID == characterId);

				createdWeapon = Instantiate(targetWeapon.weaponObject);
				// Swaps the first path segment (before the first '/') for the lower-cased
				// characterName after ReplaceWhiteSpace. For example, "x/rig/hand" becomes
				// "<name>/rig/hand". weaponPath must contain '/'. string.Replace swaps every
				// occurrence of that segment, not only the first.
				string originalWeaponPath = currentData.weaponPath.Replace(currentData.weaponPath.Substring(0, currentData.weaponPath.IndexOf("/")), characterName.ReplaceWhiteSpace().ToLower());
				createdWeapon.transform.SetParent(character.transform.Find(originalWeaponPath));
				createdWeapon.transform.localPosition = new Vector3(currentData.posX, currentData.posY, currentData.posZ);
				createdWeapon.transform.localRotation = Quaternion.Euler(new Vector3(currentData.rotX, currentData.rotY, currentData.rotZ));
				createdWeapon.transform.localScale = new Vector3(currentData.scaX, currentData.scaY, currentData.scaZ);
			}
		}

		//////////////////////////////////////////////////////////
		//Inventory functions:
		//Get all characters from the list.
		public CharacterStruct[] getAllCharacters()
		{
			return characters;
		}

		public GameObject getCharacterObject(int i)
		{
			return characters[i].characterObject;
		}

		//////////////////////////////////////////////////////////
		//Character spawn methods for factory scene in podiums	
		public GameObject[] getAllCharactersNonPlayable()
		{
			return getAllCharactersNonPlayable(Vector3.zero);
		}

		public GameObject[] getAllCharactersNonPlayable(Vector3 rotation)
		{
			// Creates one display character per entry, in array order. All are placed at the
			// origin and share the same rotation.
			var createdCharacters = new GameObject[characters.Length];
			for(var i = 0; i < characters.Length; i++)
			{
				createdCharacters[i] = CreateCharacterNonPlayable(i, string.Empty, string.Empty, Vector3.zero, rotation);
			}
			return createdCharacters;
		}

		//////////////////////////////////////////////////////////
		//Hats
		//Get all hat objects in the list.
		public HelmetStruct[] getHelmetsAll()
		{
			return helmets;
		}

		//////////////////////////////////////////////////////////
		//Weapons
		//Get all weapon objects in the list.
		public WeaponStruct[] getWeaponsAll()
		{
			return weapons;
		}
      
		//////////////////////////////////////////////////////////
		//Podium methods
		//Character spawn methods for factory scene in podiums
		public GameObject CreateCharacterNonPlayablePodium(int characterNumber, string helmetName, string weaponName, Vector3 position, Vector3 rotation)
		{
			//Instantiate character object
			GameObject character = Instantiate(characters[characterNumber].characterObject, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));

			// Helmets here are matched by helmetName rather than storeID. Only the first match is
			// used, and it is attached to a fixed head bone path, then hidden.
			for (int i = 0; i < helmets.Length; i++)
			{
				if (helmets[i].helmetName == helmetName)
				{
					GameObject helmet = Instantiate(helmets[i].helmeObject);
					helmet.transform.parent = character.transform.Find("rig/DEF-root/DEF-spine1/DEF-spine2/DEF-spine3/DEF-neck/DEF-head");
					helmet.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					//Disable helmet
					helmet.gameObject.SetActive(false);
					break;
				}
			}

			// Weapons are matched by weaponName, with only the first match attached to a fixed
			// left-hand bone path, then hidden.
			for (int i = 0; i < weapons.Length; i++)
			{
				if (weapons[i].weaponName == weaponName)
				{
					GameObject weapon = Instantiate(weapons[i].weaponObject);
					weapon.transform.parent = character.transform.Find("rig/DEF-root/DEF-spine1/DEF-spine2/DEF-spine3/DEF-shoulder.L/DEF-upper_arm.L/DEF-forearm.L/DEF-hand.L/DEF-weapon.L");
					weapon.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					//Disable weapon
					weapon.gameObject.SetActive(false);
					break;
				}
			}

			return character;
		}

		//Character spawn methods for main menu random character object
		public GameObject CreateCharacterNonPlayable(int characterNumber)
		{
			return CreateCharacterNonPlayable(characterNumber, string.Empty, string.Empty, Vector3.zero, Vector3.zero);
		}

		//Character spawn methods for factory scene and podiums
		public GameObject CreateCharacterNonPlayable(int characterNumber, string helmetName, string weaponName, Vector3 position, Vector3 rotation)
		{
			GameObject character = CreateCharacterNonPlayablePodium(characterNumber, helmetName, weaponName, Vector3.zero, Vector3.zero);
			character.name = characters[characterNumber].characterName;	//rename object to remove "(Clone)"

			//Create animator object for the character
			GameObject animatorWrapper = Instantiate(animatorObjects[characterNumber], position, Quaternion.Euler(rotation));
			character.transform.parent = animatorWrapper.transform;

			//Start the idle animation
			var animator = animatorWrapper.GetComponent<Animator>();
          
			// Toggling the wrapper re-enables its Animator after the character has been parented
			// under it.
			animatorWrapper.SetActive(false);
			animatorWrapper.SetActive(true);
			animator.SetBool("isIdle", true);
			animator.Play("idle01", 0);

			// This returns the animator wrapper, not the character. The character is its child,
			// named after characterName.
			return animatorWrapper;
		}

		public GameObject CreateCharacterForPodium(int characterNumber, string helmetName, string weaponName)
		{
			return CreateCharacterNonPlayable(characterNumber, helmetName, weaponName, Vector3.zero, Vector3.zero);
		}
		//////////////////////////////////////////////////////////
	}
}
