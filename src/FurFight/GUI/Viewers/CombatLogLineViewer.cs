/*
 * Displays one combat-log entry: two player names in their team colours and an ability icon, all
 * taken from a CombatLogLineData.
 */
using FurFight.Framework.Data;
using UnityEngine;
using UnityEngine.UI;

namespace FurFight.GUI.Viewers
{
    public sealed class CombatLogLineViewer : BaseTargetViewer<CombatLogLineData>
    {
        [SerializeField]
        private Text firstPlayerNameText;

        [SerializeField]
        private Text secondPlayerNameText;

        [SerializeField]
        private Image icon;

        /// <summary>
        /// Exposes the shown data so CombatLogsViewer can pass it on to the next line down.
        /// </summary>
        public CombatLogLineData GetViewerData
        {
            get { return Target; }
        }

        public override void Show(CombatLogLineData target)
        {
            base.Show(target);

            // Null data or an empty first name leaves the texts and icon as they were; the icon is
            // only enabled by real data.
            if (Target != null && !string.IsNullOrEmpty(Target.firstPlayerName))
            {
                firstPlayerNameText.text = Target.firstPlayerName;
                firstPlayerNameText.color = Target.firstPlayerTextColor;

                secondPlayerNameText.text = Target.secondPlayerName;
                secondPlayerNameText.color = Target.secondPlayerTextColor;

                icon.enabled = true;
                icon.sprite = Target.icon;
            }
        }
    }
}
