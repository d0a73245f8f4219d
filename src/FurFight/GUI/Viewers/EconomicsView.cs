/*
 * Keeps the coin, diamond and powerup-upgrade displays in step with global data. Listeners for the
 * three change events are added in Awake and removed in OnDestroy. Show pulls the current values
 * from DataHelper.GlobalData through the same handlers the events use, so both paths render the
 * same way. Each handler first reveals the view if it is hidden, then wraps the int in its
 * currency type and passes it to the matching CurrencyViewer.
 */
namespace FurFight.GUI.Viewers
{
    using Framework.EventSystem;
    using Framework.Economics;
    using Framework.Server.Helpers;
    using UnityEngine;

    /// <summary>
    /// Displays the player's coins, diamonds and powerup upgrades.
    /// </summary>
    public sealed class EconomicsView : BaseViewer
    {
        [SerializeField]        
        private CurrencyViewer coinsViewer;
        [SerializeField]        
        private CurrencyViewer diamondsViewer;
        [SerializeField]        
        private CurrencyViewer powerupUpgradesViewer;

        protected override void Awake()
        {
            base.Awake();

            EventHolder.Dispatcher.AddListener<int>(GlobalEvents.DiamondsChanged, OnDiamondsChanged);
            EventHolder.Dispatcher.AddListener<int>(GlobalEvents.CoinsChanged, OnCoinsChanged);
            EventHolder.Dispatcher.AddListener<int>(GlobalEvents.PowerupUpgradesChanged, OnPowerupUpgradesChanged);
        }

        void Start()
        {
            // Show reads GlobalData without a check, so the first display waits for authenticated
            // data. Otherwise the view appears when the first change event arrives.
            if (DataHelper.GlobalData != null && DataHelper.GlobalData.Authenticated)
            {                   
                Show();               
            }
        }

        void OnDestroy()
        {
            EventHolder.Dispatcher.RemoveListener<int>(GlobalEvents.DiamondsChanged, OnDiamondsChanged);
            EventHolder.Dispatcher.RemoveListener<int>(GlobalEvents.CoinsChanged, OnCoinsChanged);
            EventHolder.Dispatcher.RemoveListener<int>(GlobalEvents.PowerupUpgradesChanged, OnPowerupUpgradesChanged);
        }

        public override void Show()
        {
            base.Show();
            OnDiamondsChanged(DataHelper.GlobalData.Diamonds);
            OnCoinsChanged(DataHelper.GlobalData.Coins);
            OnPowerupUpgradesChanged(DataHelper.GlobalData.PowerupUpgrades);
        }


        private void OnDiamondsChanged(int diamonds)
        {
            // Show re-runs all three handlers from GlobalData, so an event arriving while the view
            // is hidden refreshes every amount before this one is applied.
            if(!ObjectsToHide.activeInHierarchy)
            {
                Show();
            }
            diamondsViewer.Show(new Diamonds(diamonds));
        }

        private void OnCoinsChanged(int coins)
        {
            if (!ObjectsToHide.activeInHierarchy)
            {
                Show();
            }
            coinsViewer.Show(new Coins(coins));
        }

        private void OnPowerupUpgradesChanged(int powerupUpgrades)
        {
            if (!ObjectsToHide.activeInHierarchy)
            {
                Show();
            }
            powerupUpgradesViewer.Show(new PowerupUpgrades(powerupUpgrades));
        }
    }
}
