using FurFight.Framework.Chat;
using FurFight.GUI.Viewers;
using UnityEngine;
using UnityEngine.UI;

namespace FurFight.Player
{
    /// <summary>
    /// The chat that lives across scenes with ChatWorker: a panel (PhotonChatView) holding the
    /// state, the channel buttons (a hidden template with its ChannelSelector), the current
    /// channel's text, the input with its send button and a back button.
    /// </summary>
    internal static class ChatTable
    {
        internal static void Build(ChatWorker worker)
        {
            const string p = "ChatWorker/photonChatView/chatPanel/";
            var view = Tables.Add<PhotonChatView>("ChatWorker/photonChatView");
            var panel = (RectTransform)Tables.Object(p.TrimEnd('/'), typeof(RectTransform)).transform;
            Tables.Set(view, "objectsToHide", panel.gameObject);
            Tables.Set(worker, "chatPanel", panel);
            Tables.Set(worker, "stateText", Tables.Add<Text>(p + "stateText"));
            Tables.Set(worker, "currentChannelText", Tables.Add<Text>(p + "currentChannelText"));
            Tables.Set(worker, "inputFieldChat", Tables.Add<InputField>(p + "inputFieldChat"));
            GameObject channel = Tables.Object(p + "channels/channelToggle", typeof(Toggle), typeof(ChannelSelector));
            Tables.Object(p + "channels/channelToggle/label", typeof(Text));
            Tables.Set(worker, "channelToggleToInstantiate", channel.GetComponent<Toggle>());
            UiCall.Add(Tables.Add<Button>(p + "sendButton").gameObject, worker, "OnClickSend");
            UiCall.Add(Tables.Add<Button>(p + "backButton").gameObject, view, "OnBackButtonClicked");
            GameObject marker = Tables.Object("ChatWorker/newMessage", typeof(Text));
            marker.GetComponent<Text>().text = "New message";
            marker.SetActive(false);
            Tables.Set(worker, "newMessage", marker);
        }
    }
}
