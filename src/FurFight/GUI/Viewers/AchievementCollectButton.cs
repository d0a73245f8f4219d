/*
 * Drives the collect button of one achievement or quest row from an immutable data object: the
 * reward's image and amount, whether the button can be pressed, and what runs on click. Show is
 * called again whenever the data changes, and each call rebuilds the click listeners. Pressing the
 * button runs the caller's callback and then Collect, which spawns a copy of the star effect under
 * the button.
 */
using FurFight.Framework.Economics;
using FurFight.Framework.Localization;
using FurFight.Framework.Social;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace FurFight.GUI.Viewers
{
    public sealed class AchievementCollectButton : BaseTargetViewer<AchievementCollectButton.AchievementCollectButtonData>
    {
        [SerializeField]
        private Button button;

        [SerializeField]
        private Text collectedText;

        [SerializeField]
        private Text collectText;

        [SerializeField]
        private Image icon;

		[SerializeField]
		private Transform starsEffect;

        /// <summary>
        /// Captures the label as authored on collectText during the first Show, so later calls
        /// start from that text and not from text an earlier call already replaced.
        /// </summary>
        private string collectTextCached = string.Empty;


        public override void Show(AchievementCollectButtonData target)
        {
            base.Show(target);

            if (string.IsNullOrEmpty(collectTextCached))
            {
                collectTextCached = collectText.text;
            }

            if (Target.reward != null)
            {
                icon.sprite = Target.reward.Image;
                collectText.text = string.Format("{0} {1}", collectTextCached, Target.reward.Current);
            }

            collectedText.enabled = false;
            collectText.enabled = true;

            // inProgress is checked before rewardCollected: an unfinished item shows its reward
            // amount on a disabled button, a collected one shows the fixed word Collected, and
            // only a finished, uncollected one is pressable.
            if (Target.inProgress)
            {
                button.interactable = false;
                collectText.text = string.Empty + Target.reward.Current;
                icon.enabled = true;
            }
            else if (Target.rewardCollected)
            {
                button.interactable = false;
                collectText.text = "Collected";
                icon.enabled = true;
            }
            else
            {
                button.interactable = true;
                collectText.text = string.Empty + Target.reward.Current;
                icon.enabled = true;
            }

            // Clearing first keeps repeated Show calls from piling up handlers; listeners then run
            // in the order added, so Target.onClick runs before the star effect.
            button.onClick.RemoveAllListeners();

            button.onClick.AddListener(Target.onClick);
            button.onClick.AddListener(Collect);
        }

		public void Collect()
		{
			// The effect is cloned at the origin, then reparented and reset to unit scale at the
			// button's local origin; it is activated explicitly because a clone keeps the
			// template's active state.
			Transform star = Instantiate (starsEffect, new Vector3(0f,0f,0f),Quaternion.identity);
			star.SetParent(transform);
			star.localScale = Vector3.one;
			star.localPosition = new Vector3(0f,0f,0f);
			star.gameObject.SetActive (true);
		}

        /// <summary>
        /// Immutable bundle of the state Show renders; onClick is the caller's handler attached to
        /// the button.
        /// </summary>
        public sealed class AchievementCollectButtonData
        {
            public readonly bool rewardCollected;
            public readonly bool inProgress;
            public readonly ICurrency reward;
            public readonly UnityAction onClick;

            public AchievementCollectButtonData(bool rewardCollected, bool inProgress, 
                ICurrency reward, UnityAction onClick)
            {
                this.rewardCollected = rewardCollected;
                this.inProgress = inProgress;
                this.reward = reward;
                this.onClick = onClick;
            }
        }
    }
}
