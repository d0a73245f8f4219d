/*
 * Carries the settings for a room: name, rating band, a friends flag, and room options that can be
 * set later.
 */
namespace FurFight.Framework.Data
{
    public sealed class RoomData
    {
        /// <summary>
        /// Leaves the name and room options null, both ratings at zero, and FriendsRoom false,
        /// since the private setters allow changes only from inside the class.
        /// </summary>
        public RoomData()
        {
        }

        public RoomData(string roomName, int minRating, int maxRating, bool friendsRoom = false)
        {
            RoomName = roomName;
            MinRating = minRating;
            MaxRating = maxRating;
            FriendsRoom = friendsRoom;
        }

        public string RoomName { get; private set; }
        public int MinRating { get; private set; }
        public int MaxRating { get; private set; }
        public bool FriendsRoom { get; private set; }
        public RoomOptions RoomOptions { get; set; }
    }
}
