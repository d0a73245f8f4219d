// Stand-in for the Photon Chat package's ChatSettings asset: the chat AppId, loaded from Resources/ChatSettingsFile.
using UnityEngine;

public class ChatSettings : ScriptableObject
{
    public string AppId = string.Empty;

    private static ChatSettings instance;

    public static ChatSettings Instance
    {
        get
        {
            if (instance != null) return instance;
            instance = Resources.Load<ChatSettings>("ChatSettingsFile");
            if (instance == null) instance = ScriptableObject.CreateInstance<ChatSettings>();
            return instance;
        }
    }
}
