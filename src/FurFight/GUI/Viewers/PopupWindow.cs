/*
 * A confirm or cancel dialog. Show stores the window data, opens the window and sets the message.
 * It lays out the buttons: a window without an accept callback hides the accept button and centres
 * the cancel button at x 0, and with a callback both appear and the cancel button goes back to its
 * designed x. Accept runs its callback and leaves the window open; cancel runs its callback and
 * then closes it.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

namespace FurFight.GUI.Viewers
{
	public sealed class PopupWindow : MonoBehaviour
	{
		[SerializeField]
		private GameObject objectsToHide = null;
		[SerializeField]
		private bool hideOnAwake = false;

		[SerializeField]
		private Text message = null;
		[SerializeField]
		private Button acceptButton = null;
		[SerializeField]
		private Button cancelButton = null;

		/// <summary>
		/// Falls back to 150 when there is no cancel button; otherwise Awake replaces it with the
		/// cancel button's x from the layout.
		/// </summary>
		private float buttonsOffset = 150f;
		
		private PopupWindowData windowData;
		
		private void Awake()
		{
	        if (hideOnAwake == true)
			{
				Hide();
			}
			
			if (cancelButton != null)
			{
                // Read once in Awake, before Show can move the button, so it keeps the designed
                // position.
                buttonsOffset = cancelButton.transform.localPosition.x;
			}
		}

		public void Show(PopupWindowData windowData)
		{
			this.windowData   = windowData;

			if (objectsToHide != null)
				objectsToHide.SetActive(true);

			// With null data the window opens but its message and button layout stay as they were.
			if (windowData == null)
				return;

			if (message != null)
				message.text = windowData.message;

			// Without both buttons there is no layout to adjust.
			if (acceptButton == null || cancelButton == null)
				return;

			if (windowData.onAcceptButton == null)
			{
                acceptButton.gameObject.SetActive(false);
				cancelButton.transform.localPosition = new Vector3(0f, cancelButton.transform.localPosition.y, cancelButton.transform.localPosition.z);
			}
			else
			{
                acceptButton.gameObject.SetActive(true);
                cancelButton.transform.localPosition = new Vector3(buttonsOffset, cancelButton.transform.localPosition.y, cancelButton.transform.localPosition.z);
            }
		}

		public void Hide()
		{
			if (objectsToHide != null)
				objectsToHide.SetActive(false);
		}

        public void OnAcceptButtonClicked ()
        {
            if(windowData != null && windowData.onAcceptButton != null)
            {
                windowData.onAcceptButton();
            }
        }

        public void OnCancelButtonClicked ()
        {
            if (windowData != null && windowData.onCancelButton != null)
            {
                windowData.onCancelButton();
            }

            // Hiding comes after the callback, so the callback runs while the window is still
            // open.
            Hide();
        }
 
		public sealed class PopupWindowData
		{
			public readonly string message    = string.Empty;

			/// <summary>
			/// These empty defaults are always replaced by the constructor, so null can still
			/// arrive; the click handlers check for it.
			/// </summary>
			public readonly Action onAcceptButton = delegate() {};
			public readonly Action onCancelButton = delegate() {};

			public PopupWindowData(string message, Action onAcceptButton, Action onCancelButton = null)
			{
			    this.message = message;		    
			    this.onAcceptButton = onAcceptButton;
			    this.onCancelButton = onCancelButton;
			}
		}
	}
}
