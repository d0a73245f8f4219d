/*
 * Places preview characters on numbered slots in the play menu. Start fills slots 0, 1 and 2 with
 * characters 0, 3 and 2. Each placement clears the slot, spawns a non-playable character from
 * CharacterFactory, fits it to the slot and hides that slot's waiting text.
 */
using UnityEngine;
using FurFight.Framework.Services;
using FurFight.Framework.Data;
using FurFight.Framework.CharactersFactory;

public class PlayMenuCharacters : MonoBehaviour {
	public Transform[] positions;
	
	private float defaultScale = 220f;
	
	void Start()
	{
		createCharacter(0,0,defaultScale);
		createCharacter(3,1,defaultScale);
		createCharacter(2,2,defaultScale);
	}

	public void createCharacter(int characterIndex, int positionIndex)
	{
		createCharacter(characterIndex,positionIndex,defaultScale);
	}
	
	public void createCharacter(int characterIndex, int positionIndex, float scale)
	{
		if (positionIndex < positions.Length) {
			Transform ParentObj = positions[positionIndex].FindChild("Character");
			if (ParentObj.childCount > 0) {
				foreach (Transform child in ParentObj) {
					// Destroy takes effect at the end of the frame, so removing children while
					// enumerating them does not disturb the loop.
					Destroy (child.gameObject);
				}
			}

            GameObject instance = CharacterFactory.instance.CreateCharacterNonPlayable(characterIndex);
            instance.transform.SetParent(ParentObj);
            instance.transform.localPosition = Vector3.zero;
            instance.transform.localScale = new Vector3(scale,scale,scale);
            instance.transform.localRotation = Quaternion.Euler(new Vector3(0f,180f,0f));

            // Slot names count from 1: positionIndex 0 hides Character1/WaitingText under this
            // object.
            transform.Find("Character" + (positionIndex + 1) + "/WaitingText").gameObject.SetActive(false);
		}
		else {
			Debug.LogWarning("LOG WARNING: createCharacter: index out of bounds");
		}
	}



}
