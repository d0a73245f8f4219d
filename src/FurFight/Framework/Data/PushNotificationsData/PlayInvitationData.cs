/*
 * Serializable invitation to play, holding sender id and name, receiver id and room name, all
 * assigned by its only constructor.
 */
using System;

namespace FurFight.Framework.Data.PushNotificationsData
{
    [Serializable]
    public class PlayInvitationData
    {
        public string SenderId;
        public string SenderName;
        public string Receiverid;
        public string RoomName;

        public PlayInvitationData(string senderId, string senderName, string receiverid, string roomName)
        {
            SenderId = senderId;
            SenderName = senderName;
            Receiverid = receiverid;
            RoomName = roomName;
        }
    }
}
