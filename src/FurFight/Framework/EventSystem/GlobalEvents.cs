/*
 * Names app-wide events covering currency, inventory, friends, login, data loading, purchases,
 * rating, feedback and quest rewards. Members take implicit values from 0, and C# permits the
 * trailing comma after the last member.
 */
namespace FurFight.Framework.EventSystem
{
    public enum GlobalEvents
    {
        CoinsChanged,
        DiamondsChanged,
        PowerupUpgradesChanged,
        ChestsChanged,
        FriendsListChanged,
        DisplayNameUpdated,
        ConnectionStatusChanged,
        UpdateNameStatusChanged,
        PlayfabLoggedIn,
        TitleDataGot,
        UserDataGot,
        SuccessfullPurchase,
        PuchaseResultGot,
        InventoryUpdated,
        FacebookLoggedIn,
        RateNow,
        SendFeedback,
        RateUs,
        QuestRewardCollected,
    }
}
