/*
 * Shows a damage number built from per-digit sprite objects that pops, drifts and fades, then
 * deactivates itself so the object can be reused. Awake caches the digit renderers and sprite
 * widths. InitText resets every animated value, clamps the number to the digit slots, lays out the
 * digit sprites and places the object. Update then advances a timer and, in the branch chosen by
 * version, changes scale, colour and position each frame until alpha drops below zero.
 */
using UnityEngine;

public class DamageText : MonoBehaviour {

	/// <summary>
	/// Selects which animation branch Update runs; with the value 5, the fifth branch drives the
	/// effect.
	/// </summary>
	private int version = 5;
	public Sprite[] damageSprites;
	public Transform[] damageObjects;
	Vector2 size;
	private float[] imageWidths;
	private SpriteRenderer[] spriteRenderers;
	private Vector2 startScale;
	private float dynamicScale;

	Color startColor;
	private float timer;
	private float fadeTimer;
	private int digits;
	private float offset;
	private float alpha;
	private float colorMod;
	private Vector3 positionMod;
	private Vector3 movementDirection;
	private Vector3 impactDirection;


	void Awake () {
		size = new Vector2(0.43f, 0.43f);
		startScale = transform.localScale;
		// One renderer is read per digit object.
		spriteRenderers = System.Array.ConvertAll(damageObjects, damageObject => damageObject.GetComponent<SpriteRenderer>());
		// Ten slots, one per sprite, so damageSprites is expected to hold at most ten entries.
		imageWidths = new float[10];
		for (int i = 0; i < damageSprites.Length; i++)
		{
			imageWidths[i] = damageSprites[i].bounds.size.x;
		}
	}
	void Start () {
		
	}
	public void InitText(int damage, Color color, Vector3 start_position)
	{
		// Zero movement and impact vectors leave the number moving only by its own animation.
		InitText(damage, color, start_position, new Vector3(0, 0, 0), new Vector3(0, 0, 0));
	}
	public void InitText(int damage, Color color, Vector3 start_position, Vector3 movement_direction, Vector3 impact_source_position)
	{
		timer = 0f;
		alpha = 1.8f;
		colorMod = 0f;
		positionMod = new Vector3(0, 0, 0);
		startColor = color;
		transform.localScale = size;
		dynamicScale = size.x;
		movementDirection = movement_direction;
		// A number that needs more digits than there are slots is clamped to all nines, so 1234
		// with three slots becomes 999.
		if (damage >= Mathf.Pow(10, damageObjects.Length))
		{
			damage = (int)Mathf.Pow(10, damageObjects.Length)-1;
		}
		string text = damage.ToString();
		digits = damage.ToString().Length;
		offset = 0;
		int digit;
		for (int i = 0; i < damageObjects.Length; i++)
		{
			if (i < digits)
			{
				// Subtracting the character '0' turns a digit character into the index of its
				// sprite, so '7' picks damageSprites[7].
				digit = (text[i] - '0');
				spriteRenderers[i].sprite = damageSprites[digit];
				damageObjects[i].localPosition = new Vector2(offset, 0f);
				// Each digit advances by 65% of a width, so neighbouring digits overlap; with
				// widths of 0.5 the digits sit at 0, 0.325 and 0.65.
				offset += imageWidths[i] * 0.65f;
			}
			else
			{
				// Slots past the last digit are blanked so that digits left over from a longer
				// previous number are not shown.
				spriteRenderers[i].sprite = null;
			}
		}
		transform.position = new Vector3(start_position.x, start_position.y, start_position.z);
	}
	// Update is called once per frame
	void Update () {
		// The timer runs at 17 units per second, so it reaches 5 after about 0.29 s.
		timer += Time.deltaTime * 17f;
		if (version == 1)
		{
			if (timer > 6f)
			{
				fadeTimer = timer - 6f;
				dynamicScale = 0.43f + fadeTimer / 13f;
				alpha = 1f - fadeTimer / 6f;
				colorMod -= 0.095f;
			}
			else
			{
				positionMod.y = (8f - timer) / 130f;
				colorMod -= 0.02f;
			}
			transform.localScale = new Vector3(dynamicScale, dynamicScale, 1);
			for (int i = 0; i < digits; i++)
			{
				spriteRenderers[i].color = new Color(startColor.r + colorMod, startColor.g + colorMod, startColor.b + colorMod, alpha);
			}
			transform.position = transform.position + positionMod + movementDirection / 60f + impactDirection;
		}
		else if (version == 2)
		{
			if (timer > 4f)
			{
				fadeTimer = timer - 4f;
				dynamicScale = 0f;
				alpha = 2f - fadeTimer / 6f;
				colorMod += 0.025f;
				positionMod.y = 0.02f;
			}
			else
			{
				dynamicScale = -0.5f + timer / 20f + (1f + Mathf.Sin(timer)) / 3f;
				colorMod = colorMod;
			}
			transform.localScale = new Vector3(size.x + dynamicScale, size.y + dynamicScale, 1f);
			for (int i = 0; i < digits; i++)
			{
				spriteRenderers[i].color = new Color(startColor.r + colorMod, startColor.g + colorMod, startColor.b + colorMod, alpha);
			}
			transform.position = transform.position + positionMod + movementDirection / 60f + impactDirection;
		}
		else if (version == 3)
		{
			if (timer > 4f)
			{
				fadeTimer = timer - 4f;
				dynamicScale = 0f;
				alpha = 2f - fadeTimer / 6f;
				colorMod -= 0.025f;
			}
			else if (timer < 1f)
			{
				positionMod.y = 0.05f;
			}
			else
			{
				dynamicScale = 0f;
				colorMod -= 0.01f;
			}
			transform.localScale = new Vector3(size.x + dynamicScale, size.y + dynamicScale, 1f);
			for (int i = 0; i < digits; i++)
			{
				spriteRenderers[i].color = new Color(startColor.r + colorMod, startColor.g + colorMod, startColor.b + colorMod, alpha);
			}
			positionMod.y += -0.0005f * timer + timer * 0.00015f;
			transform.position = transform.position + positionMod + movementDirection / 60f + impactDirection;
		}
		else if (version == 4)
		{
			if (timer > 4f)
			{
				fadeTimer = timer - 4f;
				dynamicScale = 0f;
				alpha = 2f - fadeTimer / 7f;
				colorMod -= 0.01f;
			}
			else if (timer < 1f)
			{
				positionMod.y = 0.05f;
			}
			dynamicScale = -0.1f + Mathf.Log(timer / 1.7f) / 10f;
			transform.localScale = new Vector3(size.x + dynamicScale, size.y + dynamicScale, 1f);
			for (int i = 0; i < digits; i++)
			{
				spriteRenderers[i].color = new Color(startColor.r * 1.15f + 0.08f + colorMod, startColor.g * 1.15f + 0.08f + colorMod, startColor.b * 1.15f + 0.08f + colorMod, alpha);
			}
			positionMod.y += -0.00044f * timer + timer * 0.00015f;
			transform.position = transform.position + positionMod + movementDirection / 60f + impactDirection;
		}
		else if (version == 5)
		{
			// Until timer passes 5, alpha keeps the 1.8 set by InitText. After that it falls by
			// 1/7 per timer unit and drops below zero at timer 18, about 1.06 s after InitText.
			if (timer > 5f)
			{
				fadeTimer = timer - 4f;
				dynamicScale = -0.1f + Mathf.Log(timer / 1.7f) / 10f;
				alpha = 2f - fadeTimer / 7f;
				colorMod -= 0.01f;
			}
			else
			{
				if (timer < 1f)
				{
					positionMod.y = 0.042f;
				}
				// The resulting scale is sin(timer/2)/1.2: 0 at the start, peaking near 0.83 when
				// timer is about 3.14.
				dynamicScale = -size.x + Mathf.Sin(timer / 2f) / 1.2f;
			}
			transform.localScale = new Vector3(size.x + dynamicScale, size.y + dynamicScale, 1f);
			for (int i = 0; i < digits; i++)
			{
				spriteRenderers[i].color = new Color(startColor.r, startColor.g, startColor.b, alpha);
			}
			// positionMod is added to the position every frame, so it acts as a per-frame
			// velocity. It starts at 0.042 upward and each frame loses 0.00032 times the timer,
			// which turns the rise into a fall; movementDirection adds a sixtieth of itself per
			// frame.
			positionMod.y += -0.0005f * timer + timer * 0.00018f;
			transform.position = transform.position + positionMod + movementDirection / 60f + impactDirection;
		}
		else
		{
			dynamicScale = Mathf.Sin(timer) * size.x * 12f / (timer * 20f + 0.5f) + size.y;

			transform.localScale = new Vector3(dynamicScale, dynamicScale, 1);
			for (int i = 0; i < digits; i++)
			{
				spriteRenderers[i].color = new Color(startColor.r + colorMod, startColor.g + colorMod, startColor.b + colorMod, alpha);
			}
			positionMod.y += -0.0005f * timer + timer * 0.00015f;
		}
		// Deactivating rather than destroying lets a later InitText reuse the object, since
		// InitText resets the timer, alpha, colour and position offsets.
		if (alpha < 0f)
		{
			gameObject.SetActive(false);
		}
	}

	void FixedUpdate ()
	{
	}
}
