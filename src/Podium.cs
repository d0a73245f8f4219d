/*
 * Puts characters on podium slots at the end of a round. The list overload builds each player's
 * character through CharacterFactory, giving the first two places a victory animation and the next
 * two an idle one. The GameObject overloads drop null arguments and place the given objects as
 * they are. The scene's Podium is found once and cached by instance.
 */
using UnityEngine;
using System.Collections.Generic;

using FurFight.Framework.Data; //PlayerObject
using FurFight.Framework.Constans; //GameConstants
using FurFight.Framework.Server.Helpers; //DataHelper

using FurFight.Framework.CharactersFactory;

public class Podium : MonoBehaviour {
	private static Podium _instance;

	public GameObject[] positions;

	private Podium(){
	}

	public static Podium instance{
		get{
			if(_instance == null) {
				// Found by search on first access and cached. If the scene has no Podium it stays
				// null and the search repeats on each access.
				_instance =  FindObjectOfType(typeof(Podium)) as Podium;
			}
			return _instance;
		}
	}

	public void CreatePodiumPlayers(List<PlayerObject> players) {
		int i = 0;

		foreach (PlayerObject player in players)
		{
			// i advances only when a slot is filled. A null slot therefore leaves i in place, so
			// every later player is skipped too, as are players beyond positions.Length.
			if((positions.Length > i) && (positions[i] !=null)) {
				GameObject podiumGuy = GetPlayerClassObject(player.characterName, player.skinId,player.helmetId, player.weaponId);
				
				podiumGuy.transform.parent = positions[i].transform;
				
				// The local position set next is what remains, putting the character at its slot's
				// origin.
				podiumGuy.transform.position = Vector3.zero;
				podiumGuy.transform.localPosition = Vector3.zero;
				
				podiumGuy.transform.rotation =  Quaternion.Euler(0.0f, 180.0f, 0.0f);
				
				podiumGuy.transform.localScale = new Vector3(4,4,4);
				
				podiumGuy.GetComponent<Animator>().SetBool("isIdle",true);
				
				// Places 0 and 1 play VictoryTrigger and places 2 and 3 play Idle2Trigger. A fifth
				// or later place gets only isIdle.
				switch(i)
				{
				case 0:
					podiumGuy.GetComponent<Animator>().SetTrigger("VictoryTrigger");
					break;
				case 1:
					podiumGuy.GetComponent<Animator>().SetTrigger("VictoryTrigger");
					break;
				case 2:
					podiumGuy.GetComponent<Animator>().SetTrigger("Idle2Trigger");
					break;
				case 3:
					podiumGuy.GetComponent<Animator>().SetTrigger("Idle2Trigger");
					break;
				}
				
				i++;
			}
		}
	}

	private GameObject GetPlayerClassObject(string characterName, string skinId, string helmetId, string weaponId)
	{
		return CharacterFactory.instance.CreateCharacter(characterName, skinId, helmetId, weaponId,null, Vector3.zero, Quaternion.identity, true);
	}

	private  GameObject GetAIClassObject(string characterName)
	{
		return CharacterFactory.instance.CreateCharacter(characterName, null,null, null,null, Vector3.zero, Quaternion.identity, true);
	}
			

	public void CreatePodiumPlayers(GameObject player1)
	{
		CreatePodiumPlayers( player1, null, null, null);
	}
	
	public void CreatePodiumPlayers(GameObject player1,GameObject player2)
	{
		CreatePodiumPlayers(player1, player2, null, null);
	}
	
	public void CreatePodiumPlayers(GameObject player1,GameObject player2,GameObject player3)
	{
		CreatePodiumPlayers(player1, player2, player3, null);
	}
	
	public void CreatePodiumPlayers(GameObject player1,GameObject player2,GameObject player3,GameObject player4)
	{
		// Nulls are removed first, so (a, null, c) puts a on slot 0 and c on slot 1.
		List<GameObject> botList = new List<GameObject> ();
		if (player1 != null) {
			botList.Add(player1);
		}
		if (player2 != null) {
			botList.Add(player2);
		}
		if (player3 != null) {
			botList.Add(player3);
		}
		if (player4 != null) {
			botList.Add(player4);
		}
		
		int i = 0;
		foreach (GameObject bot in botList) {
			
			if((positions.Length > i) && (positions[i] !=null)) {
				
				bot.transform.parent = positions[i].transform;
				
				bot.transform.position = Vector3.zero;
				bot.transform.localPosition = Vector3.zero;
				
				bot.transform.rotation =  Quaternion.Euler(0.0f, 180.0f, 0.0f);
				
				
				bot.transform.localScale = new Vector3(4,4,4);
				i++;
			}
		}
	}
}
