/*
 * Wraps a Photon Chat client for the in-game chat panel. IChat.Init creates and connects the
 * client, and from then on Update calls Service every frame, which drives the listener callbacks
 * below. Those callbacks keep a dictionary of channel toggles and the name of the selected
 * channel. ShowChannel sets that name, and SendChatMessage reads it to choose between publishing
 * to a public channel and sending a private message. Instance finds the scene object on first use,
 * and Awake keeps it alive across scene loads.
 */
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.Chat;
using FurFight.GUI.Viewers;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace FurFight.Framework.Chat
{
	public sealed class ChatWorker : MonoBehaviour, IChatClientListener, IChat
	{
		public delegate string MessageReceived();

		public static event MessageReceived MessageReceivedAction;

		[SerializeField]
		private int historyLengthToFetch;
		private string selectedChannelName;

		[SerializeField]
		private RectTransform chatPanel;

		[SerializeField]
		private InputField inputFieldChat;
		private string userIdInput = string.Empty;

		[SerializeField]
		private Text currentChannelText;

		[SerializeField]
		private Toggle channelToggleToInstantiate;

		[SerializeField]
		private Text stateText;

		[SerializeField]
		private GameObject newMessage;

		[SerializeField]
		private PhotonChatView photonChatView;

		private ChatClient chatClient;

		private bool initialized;

		[SerializeField]
		private string[] channelsToJoinOnConnect = new string[0];

		[SerializeField]
		private bool showState = true;

		private readonly Dictionary<string, Toggle> channelToggles = new Dictionary<string, Toggle>();

		private byte[] testBytes = new byte[2048];

		private string inputText = string.Empty;

		TouchScreenKeyboard touchScreenKeyboard;

		private static string WelcomeText = "Welcome to chat. Type \\help to list commands.";
		private static string HelpText = "\n\\subscribe <list of channelnames> subscribes channels.\n\\unsubscribe <list of channelnames> leaves channels.\n\\msg <username> <message> send private message to user.\n\\clear clears the current chat tab. private chats get closed.\n\\help gets this help message.";

		private static IChat instance;

		/// <summary>
		/// Must run before anything else works: until it sets initialized, Update skips Service, so
		/// no callbacks arrive and the other IChat members would find chatClient null.
		/// </summary>
		void IChat.Init(string userName)
		{
			this.chatClient = new ChatClient(this, ConnectionProtocol.Udp);
			this.chatClient.Connect(ChatSettings.Instance.AppId, "1.1", new AuthenticationValues(userName));
			// The template toggle stays hidden; InstantiateChannelButton clones it and activates
			// only the clones.
			this.channelToggleToInstantiate.gameObject.SetActive(false);
			this.initialized = true;
		}

		void IChat.SendPrivateMessage(string friendName)
		{
			// Sends a private message with empty text to the friend, then opens the chat view.
			this.chatClient.SendPrivateMessage(friendName, string.Empty);
			this.photonChatView.Show();
		}

		void IChat.Show()
		{
			this.photonChatView.Show();
		}

		/// <summary>
		/// Lazily looks up the ChatWorker in the scene and caches it; returns null if none exists.
		/// </summary>
		public static IChat Instance
		{
			get
			{
				if (instance == null)
				{
					instance = FindObjectOfType<ChatWorker>();
				}
				return instance;
			}
		}

		private void Awake()
		{
			// Keeps the chat connection and the cached static instance valid when scenes change.
			DontDestroyOnLoad(this.gameObject);
		}

		private void OnApplicationQuit()
		{
			if (this.chatClient != null)
			{
				this.chatClient.Disconnect();
			}
		}

		private void Update()
		{
			if (!this.initialized)
			{
				return;
			}
			if (this.chatClient != null)
			{
				// Service keeps the connection running and dispatches the queued
				// IChatClientListener callbacks on this thread.
				this.chatClient.Service();
			}
			if (this.stateText != null)
			{
				this.stateText.gameObject.SetActive(this.showState);
			}
		}

		public void OnDoneSend()
		{
			// Opens the on-screen keyboard; OnEnterSend later checks its done flag.
			touchScreenKeyboard = TouchScreenKeyboard.Open(inputText, TouchScreenKeyboardType.Default);
		}

		public void OnEnterSend()
		{
			// A held Return or keypad Enter sends the input field text and clears the field.
			if (Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.KeypadEnter))
			{
				this.SendChatMessage(this.inputFieldChat.text);
				this.inputFieldChat.text = string.Empty;
			}
			else if (touchScreenKeyboard != null && touchScreenKeyboard.done == true)
			{
				touchScreenKeyboard.active = false;
				SendChatMessage(inputText);
				this.SendChatMessage(this.inputFieldChat.text);
				this.inputFieldChat.text = string.Empty;
				touchScreenKeyboard.active = false;
			}
		}

		public void OnClickSend()
		{
			if (this.inputFieldChat != null)
			{
				this.SendChatMessage(this.inputFieldChat.text);
				this.inputFieldChat.text = string.Empty;
			}
		}

		public void DebugReturn(DebugLevel level, string message)
		{
			if (level == DebugLevel.ERROR)
			{
				Debug.LogError(message);
			}
			else if (level == DebugLevel.WARNING)
			{
				Debug.LogWarning(message);
			}
			else
			{
				Debug.Log(message);
			}
		}

		public void OnConnected()
		{
			// Marks the user Online as soon as the connection is made.
			this.chatClient.SetOnlineStatus(ChatUserStatus.Online);
		}

		public void OnDisconnected()
		{
		}

		public void OnChatStateChange(ChatState state)
		{
			if (this.stateText != null)
			{
				this.stateText.text = state.ToString();
			}
		}

		public void OnSubscribed(string[] channels, bool[] results)
		{
			// Picks the alphabetically first public channel, e.g. "Global" before "Lobby". It is
			// shown only if a toggle already exists for it, and then it becomes the only toggle
			// switched on.
			if (this.chatClient.PublicChannels.Count > 0)
			{
				List<string> channelsList = new List<string>(this.chatClient.PublicChannels.Keys);
				channelsList.Sort();
				string firstItem = channelsList[0];
				if (this.channelToggles.ContainsKey(firstItem))
				{
					this.ShowChannel(firstItem);
					foreach (KeyValuePair<string, Toggle> pair in this.channelToggles)
					{
						pair.Value.isOn = false;
					}
					this.channelToggles[firstItem].isOn = true;
					// The welcome text is added to the local history of the channel that
					// ShowChannel just selected.
					this.AddMessageToSelectedChannel(WelcomeText);
				}
			}
		}

		public void OnUnsubscribed(string[] channels)
		{
			foreach (string channel in channels)
			{
				if (this.channelToggles.ContainsKey(channel))
				{
					Toggle toggle = this.channelToggles[channel];
					Destroy(toggle);
					this.channelToggles.Remove(channel);
				}
			}
		}


		public void OnGetMessages(string channelName, string[] senders, object[] messages)
		{
			// The displayed text is rebuilt only when the new messages belong to the channel on
			// screen.
			if (channelName.Equals(this.selectedChannelName))
			{
				this.ShowChannel(this.selectedChannelName);
			}
		}

		public void OnPrivateMessage(string sender, object message, string channelName)
		{
			// Makes sure the private channel has a toggle; an existing toggle is reused, not
			// duplicated.
			this.InstantiateChannelButton(channelName);
			byte[] msg = message as byte[];
			if (msg != null)
			{
				Debug.Log("Message with byte[].Length: " + msg.Length);
			}
			if (channelName.Equals(this.selectedChannelName))
			{
				this.ShowChannel(channelName);
			}
			// While the chat panel is hidden, a private message turns on the new-message
			// indicator.
			if (!this.chatPanel.gameObject.activeInHierarchy && this.newMessage != null)
			{
				this.newMessage.SetActive(true);
			}
		}

		public void OnStatusUpdate(string user, int status, bool gotMessage, object message)
		{
			Debug.LogWarning("status: " + string.Format("{0} is {1}. Msg:{2}", user, status, message));
		}

		public void AddMessageToSelectedChannel(string msg)
		{
			ChatChannel channel = null;
			if (!this.chatClient.TryGetChannel(this.selectedChannelName, out channel))
			{
				Debug.Log("AddMessageToSelectedChannel failed to find channel: " + this.selectedChannelName);
				return;
			}
			if (channel != null)
			{
				// Appends the text to the local channel history under the sender "Bot"; it shows
				// up the next time ShowChannel renders this channel.
				channel.Add("Bot", msg);
			}
		}

		public void ShowChannel(string channelName)
		{
			if (string.IsNullOrEmpty(channelName))
			{
				return;
			}
			ChatChannel channel = null;
			if (!this.chatClient.TryGetChannel(channelName, out channel))
			{
				Debug.Log("ShowChannel failed to find channel: " + channelName);
				return;
			}
			// The selection changes only after the channel is found, so an unknown name leaves the
			// previous channel shown.
			this.selectedChannelName = channelName;
			// "Global" is rendered with ToStringMessages; every other channel, private ones
			// included, uses ToStringPrivateMessages.
			if (channelName == "Global")
			{
				this.currentChannelText.text = channel.ToStringMessages();
			}
			else
			{
				this.currentChannelText.text = channel.ToStringPrivateMessages();
			}
		}

		private void InstantiateChannelButton(string channelName)
		{
			if (this.channelToggles.ContainsKey(channelName))
			{
				Debug.Log("Skipping creation for an existing channel toggle.");
				return;
			}
			Toggle channelToggle = Instantiate(this.channelToggleToInstantiate);
			channelToggle.gameObject.SetActive(true);
			ChannelSelector channelSelector = channelToggle.GetComponentInChildren<ChannelSelector>();
			channelSelector.SetChannel(channelName);
			// Passing false keeps the clone's local layout values, and it joins the template's UI
			// parent.
			channelToggle.transform.SetParent(this.channelToggleToInstantiate.transform.parent, false);
			this.channelToggles.Add(channelName, channelToggle);
		}

		private void SendChatMessage(string inputLine)
		{
			// Empty input, or no channel selected yet, sends nothing.
			if (string.IsNullOrEmpty(inputLine) || string.IsNullOrEmpty(this.selectedChannelName))
			{
				return;
			}
			// Any selected channel not listed among the private channels is treated as public and
			// published to directly.
			if (!this.chatClient.PrivateChannels.ContainsKey(this.selectedChannelName))
			{
				this.chatClient.PublishMessage(this.selectedChannelName, inputLine);
				return;
			}
			// A private channel's name is "user:recipient". The text after the first ':' (up to any
			// next ':') is the recipient, so "a:b" sends to "b".
			string[] split = selectedChannelName.Split(new char[]{
			':'
		});
			string targetPlayerId = split[1];
			this.chatClient.SendPrivateMessage(targetPlayerId, inputLine);
			return;
		}
	}

}
