/*
 * MainWindowStates and MenuStates list window and menu states, each numbered implicitly from 0 in
 * declared order.
 */
namespace FurFight.GUI.States
{
    public enum MainWindowStates
    {
        Achievements,
        Chests,
        CoconutFall,
        Credits,
        FriendsPanel,
        PrivacyPolicy,
        TermsOfService
    }

    public enum MenuStates
    {
        Login,
        Main,
        Play,
        Store,
        Feedback,
        Connecting,
        PregameLobby,
        CharacterSelect,
        ChestStore
    }
}
