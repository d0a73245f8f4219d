using UnityEngine;
using System.Collections.Generic;

namespace FurFight.Framework.Social.Facebook
{
    /// <summary>
    /// For more information see https://developers.facebook.com/docs/games/requests
    /// </summary>
    public class FacebookInvitationData
    {

        #region FIELDS

        /// <summary>
        /// Required parameter. The message you're asking users to send.
        /// </summary>
        public string Message
        {
            get { return message; }
        }
        private string message = string.Empty;

        /// <summary>
        /// Optional parameter specifies user(s) to whom you want to send a request.
        /// If unspecified then users will have a list of possible recipients to whom they can send
        /// the request. Note that you can also pass a comma separated list of multiple users, for example
        /// "to[0]":"123","to[1]":"456"... etc
        /// </summary>
        public string[] To
        {
            get { return to; }
        }
        private string[] to;

        /// <summary>
        /// Optional list of key/value pairs to refine who sees the dialog for sending invites. This is only
        /// used if "to" is left empty. These filters are specific to each app.
        /// </summary>
        public List<object> Filters
        {
            get { return filters; }
        }
        private List<object> filters;


        /// <summary>
        /// Optional parameter specifies single or multiple user IDs that you want to exclude from a
        /// request    
        /// </summary>
        public string[] ExcludeIds
        {
            get { return excludeIds; }
        }
        private string[] excludeIds;


        /// <summary>
        /// Optional parameter that defines maximum number of recipients for a request.
        ///  Use this parameter if "to" is not set. Maximum value of this parameter is 50.
        /// </summary>
        public int? MaxRecipients
        {
            get { return maxRecipients; }
        }
        private int? maxRecipients;


        /// <summary>
        /// Optional string which can be passed into the request.This data is available in onComplete.
        /// </summary>
        public string Data
        {
            get { return data; }
        }
        private string data = string.Empty;


        /// <summary>
        /// Optional string The title for the request dialog box.
        /// If unspecified, "Send requests to friends" is used for the title of the request dialog box.
        /// </summary>
        public string Title
        {
            get { return title; }
        }
        private string title = string.Empty;

        #endregion


        #region CONSTRUCTOR

        /// <summary>
        /// Leaves To, Filters, ExcludeIds and MaxRecipients null and the strings empty. SendInvite
        /// uses this when it gets no data, for an invite open to all friends.
        /// </summary>
        public FacebookInvitationData()
        {

        }

        /// <summary>
        /// Values are stored as given, with no checks. Null or out-of-range values, such as
        /// MaxRecipients above the documented 50, go straight to FB.AppRequest.
        /// </summary>
        public FacebookInvitationData(string message, string[] to, List<object> filters, string[] excludeIds, 
            int? maxRecipients, string data, string title)
        {
            this.message = message;
            // The array is stored by reference, so later changes by the caller show through To.
            this.to = to;
            this.filters = filters;
            this.excludeIds = excludeIds;
            this.maxRecipients = maxRecipients;
            this.data = data;
            this.title = title;
        }

        #endregion

    }
}
