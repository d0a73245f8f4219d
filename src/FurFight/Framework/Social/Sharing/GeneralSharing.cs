using FurFight.Framework.Social.Facebook;
using UnityEngine;

namespace FurFight.Framework.Social.Sharing
{
    public sealed class GeneralSharing : MonoBehaviour
    {
        public GeneralSharing()
        {
            
        }

        public static void ShareImage(string imagePath, string shareMessage)
        {
            Debug.LogError("Media Share: " + imagePath);

            AndroidJavaClass intentObject = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent");
            intent.Call<AndroidJavaObject>("setAction", intentObject.GetStatic<string>("ACTION_SEND"));
            intent.Call<AndroidJavaObject>("setType", "image/*");
            intent.Call<AndroidJavaObject>("putExtra", intentObject.GetStatic<string>("EXTRA_SUBJECT"), "Media Sharing ");
            intent.Call<AndroidJavaObject>("putExtra", intentObject.GetStatic<string>("EXTRA_TITLE"), "Fur Fight");
            intent.Call<AndroidJavaObject>("putExtra", intentObject.GetStatic<string>("EXTRA_TEXT"), shareMessage);

            AndroidJavaClass uriObject = new AndroidJavaClass("android.net.Uri");
            AndroidJavaClass fileObject = new AndroidJavaClass("java.io.File");

            // The File is built from the given path, and Uri.fromFile turns it into a file URI for
            // the stream extra.
            AndroidJavaObject pathFIle = new AndroidJavaObject("java.io.File", imagePath);

            AndroidJavaObject imageUri = uriObject.CallStatic<AndroidJavaObject>("fromFile", pathFIle);

            bool fileExist = pathFIle.Call<bool>("exists");
            Debug.Log("File exist : " + fileExist);

            // If the file is missing, the intent is still sent, carrying only the text extras.
            if (fileExist)
            {
                intent.Call<AndroidJavaObject>("putExtra", intentObject.GetStatic<string>("EXTRA_STREAM"), imageUri);
            }

            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            // The intent is started directly, not wrapped in a chooser.
            currentActivity.Call("startActivity", intent);
        }
    }
}
