/*
 * Spawns a burst of coin objects under this object that each fly from a start point to a target,
 * with an optional floating "+amount" label. StartEmitCoins runs EmitCoins as a coroutine.
 * EmitCoins starts the label coroutine alongside, then creates one coin per step and passes each
 * its destination through CoinGUI.Init. The prefabs, icon and text colour come from the inspector
 * fields.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CoinsEmitter : MonoBehaviour {
	public GameObject Coin;
	public GameObject CurrencyPanel;
	public GameObject CurrencyReward;

	public Sprite CurrencyIcon;
	public Color CurrencyTextColor;

	public void StartEmitCoins(Vector3 startPos, Vector3 endPos, int numberOfCoins, int numberOfCoinsToEmit, bool showText)
	{
		StartCoroutine(EmitCoins(startPos, endPos, numberOfCoins, numberOfCoinsToEmit, showText));
	}

	public IEnumerator EmitCoins(Vector3 startPos, Vector3 endPos, int numberOfCoins, int numberOfCoinsToEmit, bool showText)
	{
		if (showText)
		{
			// The label runs on its own coroutine, so coins start emitting at once rather than
			// after the label ends.
			StartCoroutine(ShowCoinsAmountText(startPos, numberOfCoins));
		}
		for (int i = 0; i < numberOfCoinsToEmit; i++)
		{
			GameObject coin = Instantiate(Coin, startPos, Quaternion.identity);
			coin.transform.SetParent(transform);
			coin.transform.position = startPos;
			coin.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
			coin.GetComponent<CoinGUI>().Init(endPos);
			// Coins are spaced 0.05 s apart, so 10 coins take about half a second to appear.
			yield return new WaitForSeconds(0.05f);
		}
	}

	public IEnumerator ShowCoinsAmountText(Vector3 startPos, int numberOfCoins)
	{
		GameObject currencyReward = Instantiate(CurrencyReward, Vector3.zero, Quaternion.identity);
		currencyReward.transform.SetParent(transform);
		currencyReward.transform.position = startPos;
		currencyReward.transform.localRotation = Quaternion.Euler(0, 0, 0);
		currencyReward.transform.localScale = Vector3.one;
		currencyReward.SetActive(true);
		Image icon = currencyReward.transform.Find("Icon").GetComponent<Image>();
		Text text = currencyReward.transform.Find("Text").GetComponent<Text>();
		icon.sprite = CurrencyIcon;
		text.color = CurrencyTextColor;
		// numberOfCoins only sets this text, so 25 becomes "+25"; the number of coins that fly is
		// numberOfCoinsToEmit.
		currencyReward.transform.Find("Text").GetComponent<Text>().text = "+" + numberOfCoins;

		Vector3 defaultPos = currencyReward.transform.localPosition;
		int frames = 76;
		for (int i = 0; i < frames; i++)
		{
			defaultPos.y += 3f;
			currencyReward.transform.localPosition = defaultPos;
			yield return new WaitForSeconds(0.01f);
			// The label climbs 3 units per step, 228 in total. Its scale grows linearly from 1 at
			// i = 0 to 1 + 75/380, about 1.2, at the last step.
			float scaleFactor = 1f + (float)i / ((float)frames * 5f);
			currencyReward.transform.localScale = new Vector3(scaleFactor, scaleFactor, 1f);

		}
		// The finished label stays for two more seconds before it is destroyed.
		yield return new WaitForSeconds(2f);
		Destroy(currencyReward);


	}

}
