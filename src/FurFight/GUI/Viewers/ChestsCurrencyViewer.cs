/*
 * Shows the player's chest count with a localized label chosen by that count and keeps it current
 * through the global ChestsChanged event. The listener is registered in Awake and removed in
 * OnDestroy, so it stays active for the component's lifetime, even while hidden. Each event calls
 * Show with a new Chests currency built from the count.
 */
using FurFight.Framework.EventSystem;
using FurFight.Framework.Economics;
using FurFight.Framework.Localization;
using UnityEngine.UI;
using UnityEngine.Assertions;
using UnityEngine;

namespace FurFight.GUI.Viewers
{
    public sealed class ChestsCurrencyViewer : BaseTargetViewer<ICurrency>
    {
        [SerializeField]
        private Text chestsAmountText;

        [SerializeField]
        private LocalizedText chestsText;


        protected override void Awake()
        {
            base.Awake();
            EventHolder.Dispatcher.AddListener<int>(GlobalEvents.ChestsChanged, OnChestsChanged);
        }

        private void OnDestroy()
        {
            EventHolder.Dispatcher.RemoveListener<int>(GlobalEvents.ChestsChanged, OnChestsChanged);
        }

        public override void Show(ICurrency target)
        {
            base.Show(target);

            if (Target != null)
            {
                chestsAmountText.text = Target.Current.ToString();

                // Exactly 1 picks ChestTitle003, and any other count, including 0, picks
                // ChestTitle002; LoadText then refreshes the label for the new id.
                if (Target.Current == 1)
                {
                    chestsText.TextId = "ChestTitle003";
                }
                else
                {
                    chestsText.TextId = "ChestTitle002";
                }

                chestsText.LoadText();
            }
        }

        public void OnChestsChanged(int chests)
        {
            // Going through Show also reactivates the objectsToHide group, so a change event makes
            // a hidden viewer visible.
            Show(new Chests(chests));
        }
    }
}
