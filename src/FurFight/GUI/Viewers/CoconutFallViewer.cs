/*
 * Shows the coconut-drop panel and passes the coin and gem amounts to CoconutRewardViewer;
 * PlayAgain replays it with 0 coins and 40 gems.
 */
using UnityEngine;
using UnityEngine.UI;


namespace FurFight.GUI.Viewers
{
    public sealed class CoconutFallViewer : BaseViewer
    {
        [SerializeField]
        private CoconutRewardViewer _coconutRewardViewer;
        [SerializeField]
        private GameObject _coconutContainer;

        public override void Show()
        {
            base.Show();
        }

        public void ShowCoconut(int coinsNumber, int gemsNumber)
        {
            Show();
            _coconutRewardViewer.ShowCoconut(coinsNumber, gemsNumber);
        }

        public void PlayAgain()
        {
            _coconutRewardViewer.ShowCoconut(0, 40);
            // Toggling the container off and on fires OnDisable and OnEnable on its components.
            _coconutContainer.SetActive(false);
            _coconutContainer.SetActive(true);
        }
    }
}
