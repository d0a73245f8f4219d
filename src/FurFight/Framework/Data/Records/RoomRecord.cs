/*
 * Names a room and the rating band it covers, through a minimum and a maximum, all loaded from the
 * serialized asset.
 */
using System;
using ValviLix.UnityDatabase.Records;
using UnityEngine;

namespace FurFight.Framework.Data.Records
{
    [Serializable]
    public sealed class RoomRecord : BaseRecord
    {
        [SerializeField] private string roomName = string.Empty;
        /// <summary>
        /// The two bounds are stored independently, and nothing here enforces that minRating is at
        /// most maxRating.
        /// </summary>
        [SerializeField] private int    minRating;
        [SerializeField] private int    maxRating;

        public string RoomName  { get { return roomName; } }
        public int    MinRating { get { return minRating; } }
        public int    MaxRating { get { return maxRating; } }
    }
}
