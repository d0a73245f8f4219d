/*
 * Limits how many toggles in a group can be selected at once. Callers register toggles and report
 * selections and deselections; once the count reaches maxSelectedValue, every unselected toggle is
 * made non-interactable until one is removed. Each change raises SelectedGroupChanged with the new
 * count.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Assertions;

namespace FurFight.GUI
{
    public class CustomToggleGroup : MonoBehaviour
    {
        public event Action<int> SelectedGroupChanged = delegate {};

        [SerializeField]
        private int maxSelectedValue = 3;

        private List<Toggle> toggleGroup = new List<Toggle>();
        private List<Toggle> selectedItems = new List<Toggle>();

        public void AddToggle(Toggle toggle) { toggleGroup.Add(toggle); }
        public void RemoveToggle(Toggle toggle) { toggleGroup.Remove(toggle); }

        public void AddSelectedItem(Toggle toggle)
        {
            // There is no duplicate check, so adding the same toggle twice counts it twice.
            selectedItems.Add(toggle);

            SelectedGroupChanged(selectedItems.Count);

            if (selectedItems.Count >= maxSelectedValue)
            {
                SetGroupInteractabe(false);
            }
        }

        public void RemoveSelectedItem(Toggle toggle)
        {
            selectedItems.Remove(toggle);

            SelectedGroupChanged(selectedItems.Count);

            // With a maximum of 3, removing one of three selected items leaves 2, so the whole
            // group becomes interactable again.
            if (selectedItems.Count(item => item.interactable) < maxSelectedValue)
            {
                SetGroupInteractabe(true);
            }
        }

        public IEnumerable<Toggle> GetSelectedItems() { return selectedItems; }

        private void SetGroupInteractabe(bool interactable)
        {
            foreach (var item in toggleGroup)
            {
                item.interactable = interactable;
            }

            foreach (var selectedItem in selectedItems)
            {
                // Selected toggles stay interactable so they can still be switched off while the
                // rest are locked.
                selectedItem.interactable = true;
            }
        }
    }
}
