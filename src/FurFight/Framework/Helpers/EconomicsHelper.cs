/*
 * Keeps the currency totals in the shared DataHolderContext in step with currency maps keyed by
 * CurrencyCode names, and builds ICurrency objects for display. Every update or decrease ends by
 * broadcasting the current coin, diamond, powerup-upgrade and chest totals, so GlobalEvents
 * listeners get all four values even when only one changed. Codes other than the four known ones
 * are skipped by the setters and make CreateCurrency return null.
 */
using System.Collections.Generic;
using ValviLix.UnityDatabase;
using FurFight.Framework.Data.Records;
using FurFight.Framework.Economics;
using FurFight.Framework.EventSystem;
using FurFight.Framework.Server.Helpers;

namespace FurFight.Framework.Helpers
{
    public sealed class EconomicsHelper
    {
        public static void Init(Dictionary<string, int> currencies)   
        {
            // The initial load takes the same path as later updates, including the change
            // broadcasts.
            UpdateEconomimcs(currencies);
        }

        public static void UpdateEconomimcs(Dictionary<string, int> currencies)
        {
            // Each pair overwrites the stored total, and currencies missing from the map keep
            // their previous values.
            foreach(KeyValuePair<string, int> pair in currencies)
            {
                // Keys are compared against the enum member names, so the key "CO" sets Coins.
                if(pair.Key == CurrencyCode.CO.ToString())         
                {
                    DataHelper.GlobalData.Coins = pair.Value;
                }
                else if(pair.Key == CurrencyCode.DI.ToString())
                {
                    DataHelper.GlobalData.Diamonds = pair.Value;
                }
                else if(pair.Key == CurrencyCode.PU.ToString())
                {
                    DataHelper.GlobalData.PowerupUpgrades = pair.Value;
                }
                else if(pair.Key == CurrencyCode.CH.ToString())
                {
                    DataHelper.GlobalData.Chests = pair.Value;
                }
            }

            OnEconomicsUpdated();
        }

        public static void DecreaseCurrency(string currencyCode, int toDecrease)
        {
            // Example: Coins of 500 and toDecrease of 120 leave 380; an unknown code changes
            // nothing but still triggers the broadcast.
            if (currencyCode == CurrencyCode.CO.ToString())
            {
                DataHelper.GlobalData.Coins -= toDecrease;
            }
            else if (currencyCode == CurrencyCode.DI.ToString())
            {
                DataHelper.GlobalData.Diamonds -= toDecrease;
            }
            else if (currencyCode == CurrencyCode.PU.ToString())
            {
                DataHelper.GlobalData.PowerupUpgrades -= toDecrease;
            }
            else if (currencyCode == CurrencyCode.CH.ToString())
            {
                DataHelper.GlobalData.Chests -= toDecrease;
            }

            OnEconomicsUpdated();
        }

        public static ICurrency CreateCurrency(string currencyCode, int initValue)
        {
            if (currencyCode == CurrencyCode.CO.ToString())
            {
                return new Coins(initValue, UDB.RuntimeInstance.GetTableDirectly<StoreTable>().CointsSprite);
            }
            else if (currencyCode == CurrencyCode.DI.ToString())
            {
                return new Diamonds(initValue, UDB.RuntimeInstance.GetTableDirectly<StoreTable>().DiamondsSprite);
            }
            else if (currencyCode == CurrencyCode.PU.ToString())
            {
                return new PowerupUpgrades(initValue, UDB.RuntimeInstance.GetTableDirectly<StoreTable>().PowerupUpgradesSprite);
            }
            else if (currencyCode == CurrencyCode.CH.ToString())
            {
                // Chests are created without a sprite.
                return new Chests(initValue, null);
            }
            return null;
        }

        private static void OnEconomicsUpdated()
        {
            // The four events fire in this fixed order, each carrying the new total as its
            // argument.
            EventHolder.Dispatcher.Broadcast(GlobalEvents.CoinsChanged, DataHelper.GlobalData.Coins);
            EventHolder.Dispatcher.Broadcast(GlobalEvents.DiamondsChanged, DataHelper.GlobalData.Diamonds);
            EventHolder.Dispatcher.Broadcast(GlobalEvents.PowerupUpgradesChanged, DataHelper.GlobalData.PowerupUpgrades);
            EventHolder.Dispatcher.Broadcast(GlobalEvents.ChestsChanged, DataHelper.GlobalData.Chests);
        }
    }
}
