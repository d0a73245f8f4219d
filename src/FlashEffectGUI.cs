/*
 * Shows a white flash image that fades linearly to transparent. Activate sets the starting alpha
 * and duration and reactivates the image. Update recomputes alpha from elapsed time each frame and
 * hides the image once alpha reaches zero. A single shared instance is kept in a static field and
 * created on demand.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlashEffectGUI : MonoBehaviour 
{

	static FlashEffectGUI _instance;

	public GameObject flashImage;
	private Color color;

	private float startAlpha;
	public float flashDecrease;
	public float alpha;

	private float timer;
	private float duration;
	private float defaultAlpha = 0.5f;
	private float defaultFlashDecrease = 0.025f;
	private float deafultDuration = 0.3f;

	static RawImage rawimage;

	public static FlashEffectGUI Instance
	{
		get
		{
			// The new object's Awake assigns _instance, so the getter returns it; Awake waits
			// until the object is active, so the new component gets a flash image first.
			if(_instance == null)
			{
				GameObject flashEffectObject = new GameObject("FlashEffectGUI");
				flashEffectObject.SetActive(false);
				flashEffectObject.AddComponent<FlashEffectGUI>().flashImage = new GameObject("flashImage", typeof(RawImage));
				flashEffectObject.SetActive(true);
			}
			return _instance;
		}
	}

	public void Activate()
	{
		Activate(defaultAlpha, deafultDuration);
	}

	public void Activate(float startAlpha, float duration)
	{
		this.duration = duration;
		this.startAlpha = startAlpha;
		alpha = startAlpha;
		timer = 0.0f;
		flashImage.gameObject.SetActive(true);
	}

	void Awake ()
	{
		_instance = this;
		// rawimage is static, so it follows whichever instance woke last.
		rawimage = flashImage.gameObject.GetComponent<RawImage>();
		rawimage.enabled = true;
		startAlpha = defaultAlpha;
		flashDecrease = defaultFlashDecrease;
		alpha = startAlpha;
		color = new Color (1, 1, 1, 1); 
	}

	void Update ()
	{
		timer += Time.deltaTime;
		// With the defaults 0.5 and 0.3 s, alpha is 0.25 after 0.15 s and reaches 0 at 0.3 s.
		// Before any Activate, duration is zero, so the ratio is infinite and alpha drops below
		// zero at once.
		alpha = startAlpha - (timer / duration) * startAlpha;
		if (alpha <= 0.0f) {
			flashImage.gameObject.SetActive(false);
			return;
		}

		color.a = alpha;
		rawimage.color = color;
	}

}
