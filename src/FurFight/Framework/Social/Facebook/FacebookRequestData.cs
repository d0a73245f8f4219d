using System.Collections;
using System.Collections.Generic;

namespace FurFight.Framework.Social.Facebook
{
    /// <summary>
    /// Parsed result of an invite dialog. SendInvite treats only IsSuccess as sent and reports
    /// every other case as cancelled.
    /// </summary>
    public sealed class FacebookRequestData
    {
        #region PROPERTIES

        /// <summary>
        /// Gets array of invated from facebook IDs.
        /// </summary>
        public IEnumerable<double> Ids { get; set; }

        /// <summary>
        /// Invitation is cancelled.
        /// </summary>
        public bool IsCancelled{ get; private set; }

        /// <summary>
        /// Invitation is sent.
        /// </summary>
        public bool IsSuccess { get; private set; }

        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Ids is not set here; whoever builds the object assigns it afterwards.
        /// </summary>
        public FacebookRequestData(bool isCancelled, bool isSuccess)
        {
            IsCancelled = isCancelled;
            IsSuccess = isSuccess;
        }

        #endregion

    }
}
