/*
 * Notification kinds with explicit codes 101 to 103, so reordering the members keeps their values.
 */
namespace FurFight.Framework.PushNotifications
{
    public enum NotificationCode
    {
        Reward = 101,
        PlayInvitaion = 102,
        FrienfInvitaion = 103
    }
}
