/*
 * Plays a chest-opening reveal. A random rarity decides which effect prefabs are spawned under
 * three placeholder objects. Unlocking, opening and showing the item then run as a chain of
 * animator triggers and coroutines. Initialization hides the visuals, clears old effects and picks
 * a new rarity and effect set. UnlockChest shows the chest halves and enables an invisible button.
 * OpenChest hides that button, fires the open animation and starts ShowBlackBackground. After a
 * rarity-dependent delay, that coroutine shows the item and fades in the backdrop, and
 * ShowItemInfo finally enables the button on the backdrop.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ChestGUI : MonoBehaviour 
{
	public GameObject _blackBcg;
	
	private GameObject _chest, _chestGrayed, _chestTop, _chestBottom;
	private GameObject _itemIcon, _icon, _itemInfo;
	private GameObject _clickOnBlackBackgroundButton, _clickOnChestInvisibleButton;
	
	private Animator _animator;
	
	//FX
	public GameObject _effectCommonExplosion, _effectEpicExplosion, _effectLegendaryExplosion, _effectCharacterExplosion;
	public GameObject _effectOpenChestCommon, _effectOpenChestEpic, _effectOpenChestLegendary, _effectOpenChestCharacter;
	public GameObject _effectOpenedCommon, _effectOpenedEpic, _effectOpenedLegendary;
	
	private GameObject _effectPlaceholderOpening, _effectPlaceholderExplosion, _effectPlaceholderOpened;
	//FX END
	
	private enum ChestRarityEnum
	{
		Common,
		Epic,
		Legendary,
		Character
	}
	/// <summary>
	/// Written by SetChestRarity and read by SetEffects, OpenChest and ShowBlackBackground, so it
	/// must be picked before any of them runs.
	/// </summary>
	private ChestRarityEnum _chestRarity;
	
	void OnEnable()
	{
	}

	void Awake()
	{
	}

	private void Initialization()
	{
		_itemIcon.SetActive(false);
		_clickOnBlackBackgroundButton.SetActive(false);
		_clickOnChestInvisibleButton.SetActive(false);
		
		_chestGrayed.SetActive(true);
		_chestTop.SetActive(false);
		_chestBottom.SetActive(false);
		
		_blackBcg.SetActive(false);
		_itemIcon.SetActive(false);
		// Every info child is hidden here so that ShowItemInfo can reveal them one at a time
		// later.
		foreach(Transform child in _itemInfo.transform){
			child.gameObject.SetActive(false);
		}

		//Destroy FX
		foreach(Transform child in _effectPlaceholderOpening.transform) {
			Destroy(child.gameObject);
		}
		foreach(Transform child in _effectPlaceholderExplosion.transform) {
			Destroy(child.gameObject);
		}
		foreach(Transform child in _effectPlaceholderOpened.transform) {
			Destroy(child.gameObject);
		}
		// Destroy only takes effect at the end of the frame, so the placeholders are also
		// deactivated to hide the old effects at once.
		_effectPlaceholderOpening.SetActive(false);
		_effectPlaceholderExplosion.SetActive(false);
		_effectPlaceholderOpened.SetActive(false);
		
		// Rarity must be set first because SetEffects chooses its prefabs from it.
		SetChestRarity();
		SetEffects();
	}
	
	public void SetChestRarity()
	{
		float heightOfCommonChestChance = 0.25f;
		float heightOfEpicChestChance = 0.25f;
		float heightOfLegendaryChestChance = 0.25f;
		float heightOfCharacterChestChance = 0.25f;
		
		// The four weights of 0.25 add up to 1, and the draw is compared with running totals. For
		// example, 0.6 is above 0.25 and 0.5 but not above 0.75, so it gives Legendary. The float
		// Random.Range includes both ends, so a draw of exactly 0.25 counts as Common.
		float chestsRange = heightOfCommonChestChance + heightOfEpicChestChance + heightOfLegendaryChestChance + heightOfCharacterChestChance;
		float random = UnityEngine.Random.Range(0, chestsRange);
		if(random<= heightOfCommonChestChance)
			_chestRarity = ChestRarityEnum.Common;
		else if (random <= heightOfCommonChestChance+heightOfEpicChestChance)
			_chestRarity = ChestRarityEnum.Epic;
		else if (random <= heightOfCommonChestChance+heightOfEpicChestChance+heightOfLegendaryChestChance)
			_chestRarity = ChestRarityEnum.Legendary;
		else
			_chestRarity = ChestRarityEnum.Character;
	}
	
	public void SetEffects()
	{
		GameObject effectOpening, effectExplosion, effectOpened;
		
		if(_chestRarity == ChestRarityEnum.Common) {
			effectOpening = Instantiate(_effectOpenChestCommon, Vector3.zero, Quaternion.identity);
			effectExplosion = Instantiate(_effectCommonExplosion, Vector3.zero, Quaternion.identity);
			effectOpened = Instantiate(_effectOpenedCommon, Vector3.zero, Quaternion.identity);
		}
		else if (_chestRarity == ChestRarityEnum.Epic) {
			effectOpening = Instantiate(_effectOpenChestEpic, Vector3.zero, Quaternion.identity);
			effectExplosion = Instantiate(_effectEpicExplosion, Vector3.zero, Quaternion.identity);
			effectOpened = Instantiate(_effectOpenedEpic, Vector3.zero, Quaternion.identity);
		}
		else if (_chestRarity == ChestRarityEnum.Legendary) {
			effectOpening = Instantiate(_effectOpenChestLegendary, Vector3.zero, Quaternion.identity);
			effectExplosion = Instantiate(_effectLegendaryExplosion, Vector3.zero, Quaternion.identity);
			effectOpened = Instantiate(_effectOpenedLegendary, Vector3.zero, Quaternion.identity);
		}
		else
		{ //Character
			// Character chests get an empty object in the opening slot, so the parenting steps
			// below treat all three slots the same way; their opened slot reuses the Legendary
			// prefab.
			effectOpening = new GameObject("NoEffect");
			effectExplosion = Instantiate(_effectCharacterExplosion, Vector3.zero, Quaternion.identity);
			effectOpened = Instantiate(_effectOpenedLegendary, Vector3.zero, Quaternion.identity);
		}
		// Each effect was instantiated with no parent at Vector3.zero, so its local position is
		// zero here and this puts the opened placeholder at its parent's origin.
		_effectPlaceholderOpened.transform.localPosition = effectOpened.transform.localPosition;
		
		effectOpening.transform.parent = _effectPlaceholderOpening.transform;
		effectExplosion.transform.parent = _effectPlaceholderExplosion.transform;
		effectOpened.transform.parent = _effectPlaceholderOpened.transform;
		// After parenting, each effect's local transform is reset so it sits at its placeholder's
		// origin, unrotated and at scale one.
		effectOpening.transform.localPosition = Vector3.zero;
		effectExplosion.transform.localPosition = Vector3.zero;
		effectOpened.transform.localPosition = Vector3.zero;
		
		effectOpening.transform.localRotation = Quaternion.Euler(0,0,0);
		effectExplosion.transform.localRotation = Quaternion.Euler(0,0,0);
		effectOpened.transform.localRotation = Quaternion.Euler(0,0,0);
		
		effectOpening.transform.localScale = Vector3.one;
		effectExplosion.transform.localScale = Vector3.one;
		effectOpened.transform.localScale = Vector3.one;
		
		// Only Epic overrides the opened effect's transform after the reset above.
		if(_chestRarity == ChestRarityEnum.Epic) {
			effectOpened.transform.localPosition = new Vector3(2.774881E-07f, 0, 1.860501E-08f);
			effectOpened.transform.localRotation = Quaternion.Euler(7.445539E-08f, 4.024737f, 4.546141E-07f);
			effectOpened.transform.localScale = new Vector3(0.006580057f, 0.009260561f, 0.008334522f);
		}
		
		// Switching the chest off and on again runs OnDisable and then OnEnable on its components.
		_chest.SetActive(false);
		_chest.SetActive(true);
		_effectPlaceholderOpening.SetActive(false);
		_effectPlaceholderExplosion.SetActive(false);
		_effectPlaceholderOpened.SetActive(false);
	}
	
	public void ChestOpenExplosion()
	{
	}
	
	public void UnlockChest()
	{
		_chestGrayed.SetActive(false);
		_chestTop.SetActive(true);
		_chestBottom.SetActive(true);
		_animator.SetTrigger("UnlockChest");
		// The two halves flash in parallel as separate coroutines, each on its own renderer's
		// material.
		StartCoroutine(WhiteFlash(_chestTop.GetComponent<Image>()));
		StartCoroutine(WhiteFlash(_chestBottom.GetComponent<Image>()));
		_clickOnChestInvisibleButton.SetActive(true);
	}
	
	public void OpenChest()
	{
		_clickOnChestInvisibleButton.SetActive(false);
		
		if (_chestRarity == ChestRarityEnum.Character){
			_animator.SetTrigger("OpenChestCharacter");
		} else {
			_animator.SetTrigger("OpenChest");
		}	
		StartCoroutine(ShowBlackBackground());
	}
	
	public void ShowItem()
	{
		_itemIcon.SetActive(true);
		StartCoroutine(FlashItemIcon());
	}
	
	IEnumerator FlashItemIcon()
	{
		// From ShowItem, the icon shows at once, flashes after 0.8 s, and the info rows begin 0.35
		// s after that.
		yield return new WaitForSeconds(0.8f);
		StartCoroutine(WhiteFlash(_icon.GetComponent<SpriteRenderer>()));
		yield return new WaitForSeconds(0.35f);
		StartCoroutine(ShowItemInfo());
	}
	
	IEnumerator ShowItemInfo()
	{
		// Children appear in transform order, one every 0.13 s; with four children the backdrop
		// button is enabled about 0.52 s after the first one appears.
		foreach(Transform child in _itemInfo.transform){
			child.gameObject.SetActive(true);
			
			yield return new WaitForSeconds(0.13f);
		}
		
		_clickOnBlackBackgroundButton.SetActive(true);
	}
	
	public void OnBlackClick()
	{
	}
	
	
	public IEnumerator ShowBlackBackground()
	{
		// Character chests wait 2.75 s before the item shows, and all other rarities wait 2.15 s.
		if(_chestRarity == ChestRarityEnum.Character){
			yield return new WaitForSeconds(2.75f);
		}else{
			yield return new WaitForSeconds(2.15f);
		}
		
		ShowItem();
		
		float alpha = 0;
		// Only the alpha is changed; the Image's own RGB is kept.
		Color color = _blackBcg.GetComponent<Image>().color;
		color.a = alpha;
		_blackBcg.SetActive(true);
		// Alpha rises by 0.045 each frame: after sixteen frames it is 0.72, and the seventeenth
		// gives 0.765, the first value not below 0.75, so the backdrop ends slightly above 0.75.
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
			// _FlashAmount starts near 1.4 and drops by 1 over 0.3 s of accumulated timer, so it
			// is still about 0.4 when the loop exits and is then set to 0. Each pass adds one
			// frame's deltaTime but waits about 0.033 s, so at a steady 60 fps the loop takes
			// roughly 18 passes, about 0.6 s of real time.
			image.material.SetFloat("_FlashAmount", 1.4f - (timer/duration));
			yield return new WaitForSeconds(0.033f);
		}
		image.material.SetFloat("_FlashAmount", 0);
	}
	
	/// <summary>
	/// Same curve and timing as the Image version, applied to a SpriteRenderer's material.
	/// </summary>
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
