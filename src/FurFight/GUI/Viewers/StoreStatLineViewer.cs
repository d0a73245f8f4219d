/*
 * Builds one rich-text line for a store stat row and writes it into a UI Text. The line holds the
 * localized stat name, the current value and, if asked, a green "+bonus" for the next level.
 * StoreStatLineViewerData carries the four inputs. Show gets LocalizationManager from the service
 * Container and joins the pieces in a fixed order. Unit suffixes are picked by searching the stat
 * enum's name for a substring.
 */
using FurFight.Framework.Localization;
using FurFight.Framework.Services;
using FurFight.Gameplay.Abilities;
using UnityEngine.UI;
using UnityEngine;

namespace FurFight.GUI.Viewers
{
    public class StoreStatLineViewer : BaseTargetViewer<StoreStatLineViewer.StoreStatLineViewerData>
    {
        [SerializeField]
        private LocalizedText _statTypeText;

        [SerializeField]
        private Text _currentStatAmountText;

        [SerializeField]
        private Text _levelupStatAmountText;

        [SerializeField]
        private Text _lineText;

        /// <summary>
        /// Immutable payload passed to Show. All fields are set once in the constructor.
        /// </summary>
        public sealed class StoreStatLineViewerData
        {
            public readonly AbilityEffectTypes statType;
            public readonly float currentStatAmount;
            public readonly float levelupStatAmount;
            public readonly bool showLevelupStatAmount;
            public StoreStatLineViewerData(AbilityEffectTypes statType, float currentStatAmount, float levelupStatAmount, bool showLevelupStatAmount)
            {
                this.statType = statType;
                this.currentStatAmount = currentStatAmount;
                this.levelupStatAmount = levelupStatAmount;
                this.showLevelupStatAmount = showLevelupStatAmount;
            }
        }

        public override void Show(StoreStatLineViewerData target)
        {
            base.Show(target);
            // A null target skips the whole block, so _lineText keeps whatever it last showed.
            if (target != null)
            {
                var locManager = Container.Get<LocalizationManager>();
                var statLine = " ";
                // The translation key is the enum member's name with "Param" appended. For
                // example, a member named FooIncrease looks up "FooIncreaseParam".
                statLine = statLine + locManager.GetTranslate(target.statType.ToString() + "Param") + ": ";
                // "0.##" keeps at most two decimals and drops trailing zeros: 12.5 gives "12.5",
                // 3.456 gives "3.46" and 10 gives "10".
                statLine += string.Format("{0:0.##}", target.currentStatAmount);
                // The two suffix checks are independent. A name containing both "Increase" and
                // "Duration" gets "%s".
                if (target.statType.ToString().Contains("Increase"))
                {
                    statLine = statLine + "%";
                }
                if (target.statType.ToString().Contains("Duration"))
                {
                    statLine = statLine + "s";
                }
                statLine = statLine + " ";
                if (target.showLevelupStatAmount)
                {
                    // Unity rich-text colour tag. It only renders as colour when the Text has rich
                    // text enabled.
                    statLine = statLine + "<color=#7BDD00FF>";
                    statLine = statLine + "+" + string.Format("{0:0.##}", target.levelupStatAmount); 
                    if (target.statType.ToString().Contains("Increase"))
                    {
                        statLine = statLine + "%";
                    }
                    if (target.statType.ToString().Contains("Duration"))
                    {
                        statLine = statLine + "s";
                    }
                    statLine = statLine + "</color>";
                    statLine = statLine + " ";
                }


                _lineText.text = statLine;

            }
        }
    }
}
