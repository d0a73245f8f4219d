/*
 * Shows one currency by copying its sprite into the image and writing its Current amount as text.
 * If the currency has no sprite, the previous sprite stays. A null target leaves both untouched.
 */
namespace FurFight.GUI.Viewers
{
    using Framework.Economics;
    using UnityEngine;
    using UnityEngine.UI;

    public sealed class CurrencyViewer : BaseTargetViewer<ICurrency>
    {
        [SerializeField] private Text costText;
        [SerializeField] private Image currencyImage;

        public override void Show(ICurrency target)
        {
            base.Show(target);

            if (Target != null)
            {
                if (Target.Image != null)
                {
                    currencyImage.sprite = Target.Image;
                }

                costText.text = Target.Current.ToString();
            }
        }
    }
}
