/*
 * Extends Unity's UserProfile with a score, a flag marking the logged-in user, and an IconChanged
 * event that fires whenever an image is set, including null.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;

namespace FurFight.Framework.Social.Facebook
{
    public sealed class FacebookProfile : UserProfile, IFacebookProfile
    {
        #region FIELDS

        public const string INVALID_FACEBOOK_ID = "InvalidFacebookId";

        /// <summary>
        /// Starts with an empty handler, so raising the event never meets a null delegate when
        /// nobody has subscribed.
        /// </summary>
        public event Action<Texture2D> IconChanged = (a) => { };

        public int Score
        {
            get { return score; }
        }
        private int score = 0;

        public bool IsUser
        {
            get { return isUser; }
        }
        private bool isUser = false;

        #endregion


        #region CONSTRUCTOR

        public FacebookProfile()
        {

        }

        /// <summary>
        /// Ends with SetImage(null), so IconChanged fires once with null during construction.
        /// </summary>
        public FacebookProfile(string name, string id, bool friend, bool isUser, int score) : base(name, id, friend)
        {
            SetIsUser(isUser);
            SetScore(score);
            SetImage(null);
        }

        #endregion


        #region HELPERS

        public void SetScore(int score)
        {
            this.score = score;
        }

        public void SetIsUser(bool isUser)
        {
            this.isUser = isUser;
        }

        /// <summary>
        /// Stores the image through the base class first, then raises IconChanged with the same
        /// value.
        /// </summary>
        public void SetImage(Texture2D image)
        {
            base.SetImage(image);
            IconChanged(image);
        }

        public override string ToString()
        {
            return string.Format("id={0}, name={1}, score={2}, friend={3}, isUser={4}",
                id, userName, score, isFriend, isUser);
        }

        #endregion
    } 

}
