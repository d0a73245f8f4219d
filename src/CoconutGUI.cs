/*
 * Plays a reward reveal. After a fixed delay a black backdrop fades in, then the coin and diamond
 * icons appear, flash and count up their amounts, and finally a button on the backdrop is enabled.
 * Initialization hides all of these so each run starts blank; OnEnable, PlayAgain and OnBlackClick
 * each call it. PlayAgain also switches the container off and on before it restarts the timed
 * sequence.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CoconutGUI : MonoBehaviour 
{
    private GameObject _coconutContainer;
    private GameObject _coinsIcon, _coinsIconAnimator;
	private GameObject _diamondsIcon, _diamondsIconAnimator;

    private GameObject _coinsValue, _diamondsValue;
	public GameObject _blackBcg, _clickOnBlackBackgroundButton;
	
	void Awake()
	{
	}
	
	void OnEnable()
	{
        Initialization();
		StartCoroutine(ShowBlackBackgroundOnTimer());
	}
	
	private void Initialization()
    {  
		_coinsIcon.SetActive(false);
		_coinsIconAnimator.SetActive(false);
		_diamondsIcon.SetActive(false);
		_diamondsIconAnimator.SetActive(false);
		_blackBcg.SetActive(false);
        _coinsValue.SetActive(false);
        _diamondsValue.SetActive(false);
		_clickOnBlackBackgroundButton.SetActive(false);
    }
	
	public void PlayAgain()
	{
		Initialization();
		_coconutContainer.SetActive(false);
		_coconutContainer.SetActive(true);
		StartCoroutine(ShowBlackBackgroundOnTimer());
	}
	
	IEnumerator ShowBlackBackgroundOnTimer()
	{
		// Measured from the start, the backdrop begins at 1.78 s, coins at 2.38 s, diamonds at
		// 2.88 s and the button at 3.18 s. The inner coroutines keep running in parallel.
		yield return new WaitForSeconds(1.78f);
		StartCoroutine(ShowBlackBackground());
		yield return new WaitForSeconds(0.6f);
        StartCoroutine(ShowCoins());
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(ShowDiamonds());
		yield return new WaitForSeconds(0.3f);
		_clickOnBlackBackgroundButton.SetActive(true);
	}
	
	IEnumerator ShowCoins()
	{
		_coinsIcon.SetActive(true);
        _coinsValue.SetActive(true);
        _coinsIconAnimator.SetActive(true);
		yield return new WaitForSeconds(0.12f);
		StartCoroutine(WhiteFlash(_coinsIcon.GetComponent<SpriteRenderer>()));
        StartCoroutine(StartCounting(_coinsValue, 450));
	}
	
	IEnumerator ShowDiamonds()
	{
		_diamondsIcon.SetActive(true);
        _diamondsValue.SetActive(true);
        _diamondsIconAnimator.SetActive(true); 
		yield return new WaitForSeconds(0.12f);
		StartCoroutine(WhiteFlash(_diamondsIcon.GetComponent<SpriteRenderer>()));
        StartCoroutine(StartCounting(_diamondsValue, 3));
	}
	
	IEnumerator StartCounting(GameObject textObject, int value)
	{
		float countingValue = 0f;
        // The count moves in 22 steps taken 0.03 s apart. For 450 each step is about 20.45, so the
        // text reads 20, 40, 61 and so on. For 3 it reads 0 for the first seven steps and 1 on the
        // eighth.
        float step = value / 22f;
		
		while(countingValue < value)
		{
			countingValue += step;
			textObject.GetComponent<Text>().text = ((int)countingValue).ToString();
			yield return new WaitForSeconds(0.03f);
		}	
		
		// The loop can stop just past the target, so the exact value is written at the end. Then
		// the finished trigger fires on the Animator two parents above the text object.
		textObject.GetComponent<Text>().text = value.ToString();
		textObject.transform.parent.parent.GetComponent<Animator>().SetTrigger("finished");
	}
	

	public void ShowItem()
	{
		_coinsIcon.SetActive(true);
		StartCoroutine(FlashItemIcon());
	}
	
	IEnumerator FlashItemIcon()
	{
		yield return new WaitForSeconds(0.8f);
		StartCoroutine(WhiteFlash(_coinsIcon.GetComponent<SpriteRenderer>()));
		yield return new WaitForSeconds(0.35f);
	}
	
	
	public void OnBlackClick()
	{
		_clickOnBlackBackgroundButton.SetActive(false);
		_blackBcg.SetActive(false);
		// This only hides things; the sequence starts again only through OnEnable or PlayAgain.
		Initialization();
	}
	
	
	public IEnumerator ShowBlackBackground()
	{
		float alpha = 0;
		Color color = _blackBcg.GetComponent<Image>().color;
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
	
	IEnumerator WhiteFlash(Image image)
	{
		float timer = 0;
		float duration = 0.3f;
		
		while (timer<duration)
		{
			timer += Time.deltaTime;
			// The Image version starts at 1.1 and waits 0.025 s between passes. The SpriteRenderer
			// version below starts at 1.4 and waits 0.033 s, like ChestGUI's.
			image.material.SetFloat("_FlashAmount", 1.1f - (timer/duration));
			yield return new WaitForSeconds(0.025f);
		}
		image.material.SetFloat("_FlashAmount", 0);
	}
	
	IEnumerator WhiteFlash(SpriteRenderer sr)
	{
		float timer = 0;
		float duration = 0.3f;
		
		while (timer<duration)
		{
			timer += Time.deltaTime;
			sr.material.SetFloat("_FlashAmount", 1.4f - (timer/duration));
			yield return new WaitForSeconds(0.033f);
		}
		sr.material.SetFloat("_FlashAmount", 0);
	}
}
