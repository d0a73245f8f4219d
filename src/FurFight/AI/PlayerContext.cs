/*
 * Holds the per-character state that the AI scorers and actions read. PlayerAIController builds it
 * once in Awake and hands out this same instance from GetContext for every AI id. Positions are
 * read live from the character's transform in local space. The enemy, powerup and sampled-position
 * lists start empty, and currentTarget is written by AbilitiesEnemyInRange.
 */
using System.Collections.Generic;
using UnityEngine;
using Apex.AI;

namespace FurFight.AI
{
	public class PlayerContext : IAIContext
	{
		public PlayerContext(PlayerAIController player)
		{
			this.player = player;
			this.playerStatus = player.GetComponent<PlayerStatus>();
			this.playerAbilities = player.GetComponent<PlayerAbilities>();
			this.enemyStatuses = new List<PlayerStatus>();
			this.powerupLocations = new List<Vector3>();
			this.sampledPositions = new List<Vector3>();
		}

		public PlayerAIController player { get; private set; }
		public PlayerStatus playerStatus { get; private set; }
		public PlayerAbilities playerAbilities { get; private set; }
		/// <summary>
		/// Projects local x and z into a Vector2, so its y holds the world z coordinate.
		/// </summary>
		public Vector2 playerPosition { get { return new Vector2(player.transform.localPosition.x, player.transform.localPosition.z); } }
		public Vector3 playerPositionVec3 { get { return player.transform.localPosition; } }
		public int AIDifficulty { get { return (int)player.AIDifficulty; } }
		public List<PlayerStatus> enemyStatuses { get; private set; }
		public PlayerStatus currentTarget { get; set; }
		public Vector2 currentTargetPosition
		{
			get
			{
				// With no target this reports the origin rather than throwing;
				// AbilitiesEnemyInLineOfSight checks currentTarget before using it.
				if (currentTarget == null)
				{
					return Vector2.zero;
				}
				return new Vector2(this.currentTarget.transform.localPosition.x, this.currentTarget.transform.localPosition.z);
			}
		}

		public List<Vector3> powerupLocations { get; private set; }
		public List<Vector3> sampledPositions { get; private set; }
	}
}
