using UnityEngine;
using UnityEngine.UI;
public class BlackOutEffectGUI : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; the Instance getter leans on this assignment to return a new instance.
	/// </summary>
	private static BlackOutEffectGUI _instance;
	public GameObject flashImage;

	private Color color;

	private const float defaultAlpha = 0.5f;
	private const float defaultFlashDecrease = 0.025f;
	private const float deafultDuration = 0.3f;
	
	private float startAlpha;
	public float flashDecrease;
	public float alpha;
	float timer = 0f;
	float duration = 0;
	
	public static BlackOutEffectGUI Instance{
		get {
			if(_instance == null) {
				// Awake waits until the object is active, so the component created here gets a
				// flash image of its own first; like the scene's, it stays off until Activate.
				var go = new GameObject("BlackOutEffectGUI");
				go.SetActive(false);
				var blackOut = go.AddComponent<BlackOutEffectGUI>();
				blackOut.flashImage = new GameObject("FlashImage", typeof(RawImage));
				blackOut.enabled = false;
				go.SetActive(true);
			}
			
			return _instance;
		}
	}

	public void Activate(){
		Activate(deafultDuration);
	}

	public void Activate(float duration){
		this.duration = duration;
		alpha =  0;
		timer = 0;
		enabled = true;
		flashImage.gameObject.SetActive(true);
	}

	/// <summary>
	/// True as soon as Update has run once, even after the flash has ended, because timer is never
	/// reset to zero there.
	/// </summary>
	public bool isActivated(){
		
		if(timer > 0){
			return true;
		}else{
			return false;
		}
	}

	void OnEnabled () 
	{	
		rawimage = flashImage.gameObject.GetComponent<RawImage>();
		
		rawimage.color = new Color(0,0,0,0);
		rawimage.enabled = true;

		startAlpha = defaultAlpha;
		flashDecrease = defaultFlashDecrease;
		alpha = startAlpha;
		color = new Color(1,1,1,1);
		Activate();
	}

	void Awake(){
		_instance = this;
		rawimage = flashImage.gameObject.GetComponent<RawImage>();
		
		rawimage.enabled = true;
		
		startAlpha = defaultAlpha;
		flashDecrease = defaultFlashDecrease;
		alpha = startAlpha;
		color = new Color(1,1,1,1);
	}


	/// <summary>
	/// Static, so every instance shares the last RawImage that Awake looked up.
	/// </summary>
	private static RawImage rawimage;
	void Update ()
	{
		timer += Time.deltaTime;
		// Sine rises from 0 and returns to 0 at timer == duration, so the pulse lasts one
		// duration; the 1.3 factor lets alpha go above 1 near the peak, e.g. 1.3 at the midpoint
		// of 0.3 s.
		alpha = (Mathf.Sin((timer/duration)*Mathf.PI))*1.3f;
		
		// Once the sine passes half a turn it turns negative; this hides the image and stops
		// Update until a later Activate sets enabled again.
		if(alpha<=0){
			flashImage.gameObject.SetActive(false);
			enabled = false;
		}else{
			color.a = alpha; 
			rawimage.color = color;
		}
	}
}
