/*
 * Drives the online free ride overlay: a count of the other players in the room, and a chat whose
 * messages go out as a Chat RPC to every client through the server. Each client keeps at most as
 * many messages as there are ChatMessageHolder slots and redraws them in order. It counts unread
 * messages from others while the chat panel is hidden, and opening the panel clears that count.
 * Starting the mission empties the history and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(PhotonView))]
public class OnlineFreeRideUI : OnlineMissionUI
{

    [Header("Online free ride")]
    public Text playersInRoomText;

    [Header("Chat")]
    public GUIGroup chatUI;
    [Space]
    public GUIGroup newMessagesUI;
    public Text newMessagesText;
    [Space]
    public Button chatButton;
    public GUIGroup emptyChatUI;
    public InputField messageField;
    
    int newMessages;

    ChatMessageHolder[] chatHolder = new ChatMessageHolder[0];
    List<ChatMessage> chatMessages = new List<ChatMessage>();

    protected override void Awake()
    {
        base.Awake();
        chatHolder = GetComponentsInChildren<ChatMessageHolder>(true);
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    protected override void OnGUI()
    {
        base.OnGUI();
        // Subtracts the local player, so a room of 4 shows 3; shows - when not in a room.
        playersInRoomText.text = PhotonNetwork.connected && PhotonNetwork.inRoom ? (PhotonNetwork.room.playerCount - 1).ToString() : "-";
    }

    public override void OnStartMission()
    {
        base.OnStartMission();
        chatUI.gameObject.SetActive(false);

        chatMessages.Clear();
        newMessages = 0;
        UpdateChat();
        UpdateNewMessagesUI();
    }

    public void UpdateChat()
    {
        emptyChatUI.SetVisible(chatMessages.Count == 0);

        for(int i = 0; i < chatHolder.Length; i++)
        {
            ChatMessageHolder holder = chatHolder[i];

            if (i < chatMessages.Count)
            {
                holder.gameObject.SetActive(true);

                ChatMessage message = chatMessages[i];
                // The avatar arrives through a callback, while the name and text are set at once.
                NetworkUtility.Instance.GetAvatar(message.player, (sprite) => 
                {
					holder.avatar.sprite = sprite;
				});
                holder.name.text = message.player.Nickname;
                holder.message.text = message.message;
            }
            else
            {
                holder.gameObject.SetActive(false);
            }
        }
    }

    public void SendChatMessage()
    {
        // Trimmed, so blank or whitespace-only input sends nothing.
        string clearMessage = messageField.text.Trim();
        if (clearMessage.Length > 0)
        {
            PhotonNetwork.RPC(GetComponent<PhotonView>(), "Chat", PhotonTargets.AllViaServer, false, clearMessage, PhotonNetwork.player);
            GlobalEvents.OnChatMessageSent(clearMessage, PhotonPlayerHolder.With(PhotonNetwork.player));
            messageField.text = string.Empty;

            // Locks the chat button for one second after each send.
            StartCoroutine(DisableChatButton());
        }
    }

    [PunRPC]
    public void Chat(string message, PhotonPlayer sender)
    {
        chatMessages.Add(new ChatMessage(PhotonPlayerHolder.With(sender), message));
        // Each call adds one message, so removing the oldest once keeps the list at the slot
        // count. With 5 slots, a sixth message drops the first.
        if (chatMessages.Count > chatHolder.Length)
            chatMessages.RemoveAt(0);
        UpdateChat();

        // Your own messages, and those arriving while the panel is open, don't count as unread.
        if (!chatUI.IsShown && !sender.isLocal)
            newMessages++;

        UpdateNewMessagesUI();
    }

    private void UpdateNewMessagesUI()
    {
        newMessagesUI.SetVisible(newMessages > 0);
        // Caps the badge text: 120 unread shows 99+.
        newMessagesText.text = newMessages > 99 ? "99+" : newMessages.ToString();
    }

    public void ShowChat()
    {
        chatUI.Show();
        newMessages = 0;
        UpdateNewMessagesUI();
        // Re-enables the button even if the one-second lock is still running.
        chatButton.interactable = true;
    }

    IEnumerator DisableChatButton()
    {
        chatButton.interactable = false;
        yield return new WaitForSeconds(1f);
        chatButton.interactable = true;
    }

    class ChatMessage
    {
        public PhotonPlayerHolder player;
        public string message;

        public ChatMessage(PhotonPlayerHolder player, string message)
        {
            this.player = player;
            this.message = message;
        }
    }
}
