/*
 * Sends the text typed into feedbackInputField as a SendFeedback event and empties the field.
 */
using FurFight.Framework.EventSystem;
using UnityEngine;
using UnityEngine.UI;
namespace FurFight.GUI.Windows
{
	public sealed class FeedbackWindow : MainMenuWindow
	{
		#region inner_types

        #endregion

        #region attributes

        #region serialize_fields

        [SerializeField]
        public InputField feedbackInputField;
        #endregion

        #region public_attributes

        #endregion

        #region protected_attributes

        #endregion

        #region private_attributes

        #endregion

        #endregion

        #region properties

        #endregion

        #region methods


        #region public_methods

        public void LeaveFeedbackButton()
        {
            // The text is broadcast as it is, an empty string included; whatever listens to
            // SendFeedback does the actual sending.
            EventHolder.Dispatcher.Broadcast(GlobalEvents.SendFeedback, feedbackInputField.text);
            feedbackInputField.text = string.Empty;
        }

        #endregion

		#endregion
	}
}
