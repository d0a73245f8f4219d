/*
 * Picks matchmaking rooms from the runtime RoomRecord table by the player's rating, where each
 * record covers an inclusive MinRating to MaxRating range. GetRoom returns the first record that
 * covers the rating. GetAvailableRooms finds that same record, collects neighbouring rooms around
 * it and keeps at most MATCHING_ROOMS_COUNT of them. Both return null when the table is missing or
 * empty.
 */
using System.Collections.Generic;
using System.Linq;
using ValviLix.UnityDatabase;
using ValviLix.UnityDatabase.Tables;
using FurFight.Framework.Constans;
using FurFight.Framework.Data.Records;
using FurFight.Framework.Server.Helpers;

namespace FurFight.Framework.Managers
{
    public sealed class RoomsManager
    {
        public static RoomRecord GetRoom()
        {
            var userRating = DataHelper.GlobalData.Rating;

            var roomsTable = UDB.RuntimeInstance.GetTable<RoomRecord>();
            if (roomsTable != null && roomsTable.Records.Any())
            {
                // Both bounds are inclusive, so a rating of 1500 matches a room with MinRating
                // 1000 and MaxRating 1500. Overlapping ranges resolve to the earliest record, and
                // a rating that no room covers gives null.
                return roomsTable.Records.FirstOrDefault(
                                                                room =>
                                                                room.MinRating <= userRating &&
                                                                room.MaxRating >= userRating);
            }
            return null;
        }

        public static IEnumerable<RoomRecord> GetAvailableRooms()
        {
            var rooms = new List<RoomRecord>();
            var userRating = DataHelper.GlobalData.Rating;

            var roomsTable = UDB.RuntimeInstance.GetTable<RoomRecord>();

            if (roomsTable != null && roomsTable.Records.Any())
            {
                var targetRoom = roomsTable.Records.FirstOrDefault(
                                                                room =>
                                                                room.MinRating <= userRating &&
                                                                room.MaxRating >= userRating);

                if (targetRoom != null)
                {
                    // The slicing below counts records by MinRating comparisons but applies those
                    // counts as positions, so it lines up only when records are in ascending
                    // MinRating order with distinct values.
                    var targetIndex = roomsTable.Records.ToList().IndexOf(targetRoom);
                    if (targetIndex == 0) //minimal rating
                    {
                        //add all next rows
                        var nextRooms = roomsTable.Records.ToList().GetRange(targetIndex,  roomsTable.Records.Count());
                        // When the match is the first record, the whole table is taken and
                        // reversed: records r0..r4 become r4, r3, r2, r1, r0, which includes the
                        // matched room.
                        nextRooms.Reverse();
                        rooms.AddRange(nextRooms);
                    }
                    else
                    {
                        //take in next rooms if targetIndex + i < rooms.Count
                        if (targetIndex + 1 < roomsTable.Records.Count())
                        {
                            //add all next rows
                            var nextRooms = roomsTable.Records.ToList().GetRange(targetIndex + 1,
                                                                                 roomsTable.Records.Count(
                                                                                     r =>
                                                                                     r.MinRating >
                                                                                     roomsTable.Records.
                                                                                         ElementAtOrDefault(
                                                                                                            targetIndex).
                                                                                         MinRating));
                            // Outside the first-record case the matched room itself is not added:
                            // with records r0..r4 and a match at r2, r3 and r4 are taken here and
                            // reversed to r4, r3.
                            nextRooms.Reverse();
                            rooms.AddRange(nextRooms);
                        }

                        if (targetIndex - 1 >= 0)
                        {
                            //add all previous rows
                            var previousRooms = roomsTable.Records.ToList().GetRange(0,
                                                                                     roomsTable.Records.Count(
                                                                                         r =>
                                                                                         r.MinRating <
                                                                                         roomsTable.Records.
                                                                                             ElementAtOrDefault(
                                                                                                                targetIndex).
                                                                                             MinRating));
                            // Lower rooms keep table order and follow the higher ones, giving r4,
                            // r3, r0, r1 in the r2 example.
                            rooms.AddRange(previousRooms);
                        }
                    }
                }

                var stackRooms = new Stack<RoomRecord>();
                // Keeps the last MATCHING_ROOMS_COUNT entries and pushes them, so enumeration runs
                // through them backwards. With a count of 3, r4, r3, r0, r1 yields r1, r0, r3, and
                // r4..r0 yields r0, r1, r2.
                for (int i = rooms.Count > GameConstants.MATCHING_ROOMS_COUNT ? rooms.Count - GameConstants.MATCHING_ROOMS_COUNT : 0; i < rooms.Count; i++)
                {
                    stackRooms.Push(rooms[i]);
                }

                // If no room matched, rooms is empty and an empty stack is returned rather than
                // null.
                return stackRooms;
            }
            return null;
        }
    }
}
