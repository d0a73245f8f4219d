/*
 * Shows a 3D preview of a character with its chosen skin, helmet and weapon. Each Show destroys
 * the previous model before building a new one from the equipment data. The new model is attached
 * under the viewer's hidden-object root, so it appears and disappears with the viewer.
 */
using FurFight.Framework.CharactersFactory;
using FurFight.Framework.Data.CharactersData.EquipmentData;
using UnityEngine;

namespace FurFight.GUI.Viewers
{
	public sealed class MenuCharacterViewer : BaseTargetViewer<CharacterEquipmentData>
	{
		private GameObject storeCharacter;

		public override void Show(CharacterEquipmentData target)
		{
			base.Show(target);

			// Only one preview model exists at a time; the old one is destroyed before the
			// replacement is created.
			if (storeCharacter != null)
			{
				Destroy(storeCharacter);
				storeCharacter = null;
			}

			storeCharacter = CharacterFactory.instance.CreateCharacter(
																			target.CharacterName,
																			target.SelectedSkinId,
																			target.SelectedHelmetId,
																			target.SelectedWeaponId,
																			null,
																			Vector3.zero,
																			Quaternion.Euler(0f, 0f, 0f),
																			true);

			// SetParent keeps the world transform by default, so the local scale, position and
			// rotation are reset to sit exactly at the parent's origin.
			storeCharacter.transform.SetParent(ObjectsToHide.transform);
			storeCharacter.transform.localScale = Vector3.one;
			storeCharacter.transform.localPosition = Vector3.zero;
			storeCharacter.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);

			// The model's root is expected to carry an Animator with an "isIdle" bool.
			storeCharacter.GetComponent<Animator>().SetBool("isIdle", true);
		}
	}
}
