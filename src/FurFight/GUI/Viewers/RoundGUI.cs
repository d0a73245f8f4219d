/*
 * Opens the in-round HUD by showing the base viewer first and then its combat log, virtual
 * joystick, scoreboard and ping viewers, in that order.
 */
using UnityEngine;

namespace FurFight.GUI.Viewers {
    public sealed class RoundGUI : BaseViewer {
        #region MonoBehaviours

        [SerializeField] private CombatLogsViewer combatLogsViewer;
        [SerializeField] private ScoreboardViewer scoreboardViewer;
        [SerializeField] private VirtualJoystickViewer virtualJoystickViewer;
        [SerializeField] private PingViewer pingViewer;

        #endregion

        #region BaseViewer methods

        public override void Show() {
            base.Show();
            combatLogsViewer.Show();
            virtualJoystickViewer.Show();
            scoreboardViewer.Show();
            pingViewer.Show();
        }

        #endregion
    }
}
