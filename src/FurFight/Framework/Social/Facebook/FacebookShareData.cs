/*
 * Read-only bundle for a photo share: the picture texture, the form field name, the file name and
 * a description; FacebookPlatform.Share rejects it when Picture is null.
 */
using UnityEngine;

namespace FurFight.Framework.Social.Facebook
{
    public sealed class FacebookShareData
    {
        #region FIELDS

        public string PictureName 
        {
            get { return pictureName; }
        }
        private readonly string pictureName;

        public string PictureFullName
        {
            get { return pictureFullName; }
        }
        private readonly string pictureFullName;

        public Texture2D Picture
        {
            get { return picture; }
        }
        private readonly Texture2D picture;

        public string Description
        {
            get { return description; }
        }
        private readonly string description = string.Empty;

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// Leaves every field at its default: null for the picture and names, empty for the
        /// description.
        /// </summary>
        public FacebookShareData()
        {

        }

        public FacebookShareData(string pictureName, string pictureFullName, Texture2D picture, string description)
        {
            this.pictureName = pictureName;
            this.pictureFullName = pictureFullName;
            this.picture = picture;
            this.description = description;
        }

        #endregion
    }
}
