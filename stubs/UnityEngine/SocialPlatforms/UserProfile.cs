// Stand-in for Unity's UnityEngine.SocialPlatforms.Impl.UserProfile: name, id, friend flag and image.
namespace UnityEngine.SocialPlatforms.Impl
{
    public class UserProfile : IUserProfile
    {
        public UserProfile()
        {
            userName = "Uninitialized";
            id = "0";
        }

        public UserProfile(string name, string id, bool friend)
        {
            userName = name;
            this.id = id;
            isFriend = friend;
        }

        public string userName { get; private set; }
        public string id { get; private set; }
        public bool isFriend { get; private set; }
        /// <summary>
        /// The image stays null until SetImage; Unity's UserProfile starts with a blank 32x32
        /// texture.
        /// </summary>
        public Texture2D image { get; private set; }

        public void SetImage(Texture2D image)
        {
            this.image = image;
        }

        public override string ToString()
        {
            return id + " - " + userName + " - " + isFriend;
        }
    }
}
