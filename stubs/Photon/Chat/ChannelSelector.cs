// Stand-in for the Photon Chat demo's ChannelSelector: a channel button that names its channel and asks the chat to show it when clicked.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChannelSelector : MonoBehaviour, IPointerClickHandler
{
    public string Channel;

    public void SetChannel(string channel)
    {
        Channel = channel;
        var label = GetComponentInChildren<Text>();
        if (label != null) label.text = channel;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Engine.SendToAll("ShowChannel", Channel);
    }
}
