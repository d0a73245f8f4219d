/*
 * Serializable holder for an array of friend invitations.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FurFight.Framework.Data.PushNotificationsData
{
    [Serializable]
    public class FriendsInvitaionsData
    {
        public FriendInvitationData[] FriendsInvitaions;

        public FriendsInvitaionsData(IEnumerable<FriendInvitationData> friendsInvitaions)
        {
            // ToArray snapshots the sequence once; a null argument throws ArgumentNullException.
            FriendsInvitaions = friendsInvitaions.ToArray();
        }
    }
}
