/*
 * Reveals a coconut reward on a timer. ShowCoconut stores the coin and gem amounts, then Show
 * hides every element, stops any reveal still running and starts ShowBlackBackgroundOnTimer. After
 * 1.78 s the dark background fades in. Each amount above zero then gets its icon, a flash and a
 * count-up text. Once both have started, the click button is enabled; OnBlackClick closes the
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace FurFight.GUI.Viewers
{
    public sealed class CoconutRewardViewer : BaseViewer
    {
        [SerializeField]
        private GameObject _coinsIcon;

        [SerializeField]
        private GameObject _coinsIconAnimator;

        [SerializeField]
        private GameObject _diamondsIcon;

        [SerializeField]
        private GameObject _diamondsIconAnimator;

        [SerializeField]
        private GameObject _coinsValue;

        [SerializeField]
        private GameObject _diamondsValue;

        [SerializeField]
        private GameObject _blackBcg;

        [SerializeField]
        private GameObject _clickOnBlackBackgroundButton;

        /// <summary>
        /// The reveal reads these fields, so they must be set before Show. Calling Show directly
        /// reuses the last amounts.
        /// </summary>
        private int _coinsNumber;
        private int _gemsNumber;

        public override void Show()
        {
            base.Show();

            _coinsIcon.SetActive(false);
            _coinsIconAnimator.SetActive(false);
            _diamondsIcon.SetActive(false);
            _diamondsIconAnimator.SetActive(false);
            _blackBcg.SetActive(false);
            _coinsValue.SetActive(false);
            _diamondsValue.SetActive(false);
            _clickOnBlackBackgroundButton.SetActive(false);

            // A reveal still running from an earlier Show is stopped first.
            StopAllCoroutines();
            StartCoroutine(ShowBlackBackgroundOnTimer());
        }

        public override void Hide()
        {
            base.Hide();
        }

        public void ShowCoconut(int coinsNumber, int gemsNumber)
        {
            _coinsNumber = coinsNumber;
            _gemsNumber = gemsNumber;
            Show();
        }

        private IEnumerator ShowBlackBackgroundOnTimer()
        {
            yield return new WaitForSeconds(1.78f);
            StartCoroutine(ShowBlackBackground());

            yield return new WaitForSeconds(0.6f);
            // An amount of zero or less skips both its display and its delay. Example: 0 coins and
            // 40 gems enable the button at 1.78 + 0.6 + 0.3 = 2.68 s.
            if(_coinsNumber > 0)
            {
                StartCoroutine(ShowCoins());
                yield return new WaitForSeconds(0.5f);
            }
            if(_gemsNumber > 0)
            {
                StartCoroutine(ShowDiamonds());
                yield return new WaitForSeconds(0.3f);
            }

            _clickOnBlackBackgroundButton.SetActive(true);
        }

        private IEnumerator ShowCoins()
        {
            _coinsIcon.SetActive(true);
            _coinsValue.SetActive(true);
            _coinsIconAnimator.SetActive(true);
            yield return new WaitForSeconds(0.12f);
            StartCoroutine(WhiteFlash(_coinsIcon.GetComponent<SpriteRenderer>()));
            StartCoroutine(StartCounting(_coinsValue, _coinsNumber));
        }
        private IEnumerator ShowDiamonds()
        {
            _diamondsIcon.SetActive(true);
            _diamondsValue.SetActive(true);
            _diamondsIconAnimator.SetActive(true);
            yield return new WaitForSeconds(0.12f);
            StartCoroutine(WhiteFlash(_diamondsIcon.GetComponent<SpriteRenderer>()));
            StartCoroutine(StartCounting(_diamondsValue, _gemsNumber));
        }

        /// <summary>
        /// Counts up in 22 equal steps, 0.03 s apart, about 0.66 s in all. Example: for 40 the step
        /// is about 1.82, so the text shows 1, 3, 5 … before the exact final value. For 0 or less
        /// the loop never runs. The "finished" trigger needs an Animator on the text object's
        /// grandparent.
        /// </summary>
        private IEnumerator StartCounting(GameObject textObject, int value)
        {
            float countingValue = 0;
            float step = value / 22f;
            while (countingValue < value)
            {
                countingValue += step;
                textObject.GetComponent<Text>().text = ((int)countingValue).ToString();
                yield return new WaitForSeconds(0.03f);
            }

            textObject.GetComponent<Text>().text = value.ToString();
            textObject.transform.parent.parent.GetComponent<Animator>().SetTrigger("finished");
        }

        /// <summary>
        /// Reuses the coins icon: it appears at once and flashes 0.8 s later.
        /// </summary>
        public void ShowItem()
        {
            _coinsIcon.SetActive(true);
            StartCoroutine(FlashItemIcon());
        }

        private IEnumerator FlashItemIcon()
        {
            yield return new WaitForSeconds(0.8f);
            StartCoroutine(WhiteFlash(_coinsIcon.GetComponent<SpriteRenderer>()));
            yield return new WaitForSeconds(0.35f);
        }

        public void OnBlackClick()
        {
            _clickOnBlackBackgroundButton.SetActive(false);
            _blackBcg.SetActive(false);
            Hide();
        }

        /// <summary>
        /// Alpha rises by a fixed 0.045 per frame, so the fade's duration depends on frame rate. It
        /// ends after 17 frames, at alpha 0.765.
        /// </summary>
        public IEnumerator ShowBlackBackground()
        {
            float alpha = 0;
            var color = _blackBcg.GetComponent<Image>().color;
            color.a = alpha;
            _blackBcg.SetActive(true);
            while (alpha < 0.75f)
            {
                alpha += 0.045f;
                color.a = alpha;
                _blackBcg.GetComponent<Image>().color = color;
                yield return null;
            }
        }

        /// <summary>
        /// Each pass adds one frame's deltaTime but waits at least 0.025 s, so the count toward 0.3
        /// takes about 18 passes at 60 fps. The amount fades from 1.1 and is then forced to 0.
        /// </summary>
        private IEnumerator WhiteFlash(Image image)
        {
            var timer = 0f;
            float duration = 0.3f;
            while (timer < duration)
            {
                timer += Time.deltaTime;
                image.material.SetFloat("_FlashAmount", 1.1f - timer / duration);
                yield return new WaitForSeconds(0.025f);
            }
            image.material.SetFloat("_FlashAmount", 0);
        }

        /// <summary>
        /// Same scheme for sprites, starting at 1.4 with passes at least 0.033 s apart. Both coin
        /// and gem icons use this overload.
        /// </summary>
        private IEnumerator WhiteFlash(SpriteRenderer sr)
        {
            var timer = 0f;
            float duration = 0.3f;
            while (timer < duration)
            {
                timer += Time.deltaTime;
                sr.material.SetFloat("_FlashAmount", 1.4f - timer / duration);
                yield return new WaitForSeconds(0.033f);
            }
            sr.material.SetFloat("_FlashAmount", 0);
        }
    }
}
