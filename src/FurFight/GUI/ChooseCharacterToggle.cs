/*
 * Shows one character's preview on a toggle. Display stores the name as the toggle's data and
 * looks up that name's icon and material in the database's preview-icon table. It then applies the
 * locked or unlocked look, depending on whether the Toggle is interactable.
 */
using System.Linq;
using ValviLix.UnityDatabase;
using FurFight.Framework.Data.Records;
using UnityEngine;
using UnityEngine.UI;

namespace FurFight.GUI
{
    [RequireComponent(typeof(Toggle))]
    public sealed class ChooseCharacterToggle : CustomToggle<string>
    {
        [SerializeField] private Image toggleIcon;
        [SerializeField] private Image lockedIcon;

        public void Display(string characterName)
        {
            toggleData = characterName;

            var previewIcons = UDB.RuntimeInstance.GetTable<CharacterPreviewIconRecord>().Records;
            var record = previewIcons.FirstOrDefault(r => r.CharacterName == characterName);

            toggleIcon.sprite = record.Icon;
            toggleIcon.material = record.Material;

            if (GetComponent<Toggle>().interactable)
                Unlocked();
            else
                Locked();
        }

        public void Locked()
        {
            // Both looks write _EffectAmount on the material the icon currently holds, which is
            // the record's material once Display has run.
            toggleIcon.material.SetFloat("_EffectAmount", 1f);
            lockedIcon.gameObject.SetActive(true);
        }

        public void Unlocked()
        {
            toggleIcon.material.SetFloat("_EffectAmount", 0f);
            lockedIcon.gameObject.SetActive(false);
        }
    }
}
