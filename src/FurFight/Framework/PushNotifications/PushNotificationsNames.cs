/*
 * Three lower-camel names; calling ToString on a member returns its name exactly as written.
 */
namespace FurFight.Framework.PushNotifications
{ 
    public enum PushNotificationsNames
    {
        addToFriends, inviteToPlay, sendNotification
    }
}
