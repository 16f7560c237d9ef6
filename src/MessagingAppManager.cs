/*
 * Runs the messaging app. Conversations are kept per Contact, and each list holds at least one
 * message. They show either as a preview list, one row per contact with its latest message, or as
 * the open discussion of CurrentContact. Incoming text enters through ReceiveNewMessage, which
 * also creates the conversation and adds a notification. Outgoing text and emoji go through the
 * Send methods, which raise OnNewMessageSent. Every change rebuilds the previews, but rebuilds the
 * discussion only when it shows the affected contact. A null CurrentContact means the preview list
 * is showing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine.Events;

[System.Serializable]
public class QuitAppEvent : UnityEvent { }

public class MessagingAppManager : MonoBehaviour {

    public GameObject MessagesPreviewUIRootRef;
    public GameObject MessagePreviewPrefab;


    public GameObject MessageViewUIRootRef;
    public GameObject MessageViewPrefab;

    public GameObject DiscussionPreviewsPanel;
    public GameObject DiscussionPanel;

    public MessagingKeyboard MessagingKeyboardRef;

    public ScrollRect DiscussionScrollViewRect;

    public QuitAppEvent OnAppQuit;

    public event Action<Contact, Message> OnNewMessageSent;

    /// <summary>
    /// Keys are contact objects compared by reference, so one name must always resolve to the same
    /// object, as ContactManager.GetOrCreateNewContact ensures.
    /// </summary>
    private Dictionary<Contact, List<Message>> Messages = new Dictionary<Contact, List<Message>>();

    private Contact CurrentContact;

    /// <summary>
    /// The only method that adds a conversation; each list is created and filled at once, so no
    /// list is ever empty.
    /// </summary>
    public void ReceiveNewMessage(Contact InContact, string NewMessage)
    {

        if (!Messages.ContainsKey(InContact))
        {

            Messages.Add(InContact, new List<Message>());
        }

        var newMessage = new Message(NewMessage, false);

        Messages[InContact].Add(newMessage);

        PersOS.AddNotification(App.Messaging);

        RefreshMessagePreviews();

        if (InContact == CurrentContact)
        {
            RefreshDiscussion();
        }
    }

    /// <summary>
    /// The contact must already have a conversation, because Messages[InContact] throws for a
    /// contact that never received a message.
    /// </summary>
    public void SendNewMessageTo(Contact InContact, string NewMessageText)
    {
        var newMessage = new Message(NewMessageText, true);
        Messages[InContact].Add(newMessage);

        // Listeners run before the views rebuild and find the message already stored.
        if (OnNewMessageSent != null)
        {

            OnNewMessageSent(InContact, newMessage);
        }

        RefreshMessagePreviews();

        if (InContact == CurrentContact)
        {
            RefreshDiscussion();
        }
    }

    public void SendNewEmojiTo(Contact InContact, EmojiDatas InEmoji) {

        var newMessage = new Message(InEmoji, true);
        Messages[InContact].Add(newMessage);

        if (OnNewMessageSent != null)
        {

            OnNewMessageSent(InContact, newMessage);
        }

        RefreshMessagePreviews();

        if (InContact == CurrentContact)
        {
            RefreshDiscussion();
        }
    }

    public void SendEmojiToCurrentContact(EmojiDatas InEmoji)
    {

        SendNewEmojiTo(CurrentContact, InEmoji);
    }

    /// <summary>
    /// Sends the emoji picked on the keyboard to the open discussion, then clears the pick.
    /// </summary>
    public void HandleKeyboardSubmit()
    {
        SendEmojiToCurrentContact(MessagingKeyboardRef.GetInput());
        RefreshDiscussion();

        MessagingKeyboardRef.ClearInput();
    }

    public void OpenDiscussion(Contact InContact)
    {

        DiscussionPreviewsPanel.SetActive(false);
        DiscussionPanel.SetActive(true);

        // CurrentContact is set before the rebuild, which reads that contact's conversation.
        CurrentContact = InContact;
        RefreshDiscussion();
    }

    public void RefreshDiscussion()
    {

        ClearDiscussion();
        RebuildDiscussion();
    }

    public void ClearDiscussion()
    {
        foreach (Transform t in MessageViewUIRootRef.transform)
        {
            Destroy(t.gameObject);
        }
    }

    /// <summary>
    /// Splits the conversation into runs of same-sender messages, one MessageView per run. For
    /// example, them, them, me, them gives three views at positions 0, 1 and 2, with the middle one
    /// credited to PlayerContact. Index 0 seeds the first run, so the open contact needs at least
    /// one message.
    /// </summary>
    public void RebuildDiscussion()
    {

        var currentMessages = Messages[CurrentContact];

        var tmpMessageList = new List<Message>();

        var lastSendFromMe = currentMessages[0].SendFromMe;

        var positionIndex = 0;

        foreach (var message in currentMessages)
        {
            if (lastSendFromMe != message.SendFromMe)
            {
                AddNewMessageView(positionIndex++, lastSendFromMe == true ? ContactManager.Instance.PlayerContact : CurrentContact, tmpMessageList);
                tmpMessageList.Clear();

                lastSendFromMe = message.SendFromMe;
            }

            tmpMessageList.Add(message);
        }

        AddNewMessageView(positionIndex, lastSendFromMe == true ? ContactManager.Instance.PlayerContact : CurrentContact, tmpMessageList);

        ScrollrectToBottom(DiscussionScrollViewRect);
    }

    private void AddNewMessageView(int PositionIndex, Contact InContact, List<Message> Messages)
    {
        var messageItem = Instantiate(MessageViewPrefab);
        var messageView = messageItem.GetComponent<MessageView>();

        messageView.SetContact(InContact);
        messageView.SetMessageDatas(PositionIndex, Messages);

        messageItem.transform.SetParent(MessageViewUIRootRef.transform);
    }


    public List<Message> GetMessagesFromContact(Contact InContact) {

        return Messages[InContact];
    }

    // Use this for initialization
    void Start()
    {

        // The app opens on the preview list.
        DiscussionPreviewsPanel.SetActive(true);
        DiscussionPanel.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape))
        {

            HandleBack();
        }
    }

    public void RefreshMessagePreviews()
    {

        EmptyMessagePreviews();
        RebuildMessagePreviews();
    }

    public void EmptyMessagePreviews()
    {

        foreach (Transform t in MessagesPreviewUIRootRef.transform)
        {
            Destroy(t.gameObject);
        }
    }

    private void RebuildMessagePreviews()
    {

        var positionIndex = 0;
        GameObject newMessagePreview;
        // Builds one row per contact in dictionary order, each showing the last message of its
        // list and numbered for alternating colours.
        foreach (var contactMessages in Messages)
        {
            newMessagePreview = Instantiate(MessagePreviewPrefab);
            var contactPreviewData = newMessagePreview.GetComponent<ContactPreviewData>();

            contactPreviewData.SetPreviewMessage(this, positionIndex++, contactMessages.Key, contactMessages.Value[contactMessages.Value.Count - 1]);

            newMessagePreview.transform.SetParent(MessagesPreviewUIRootRef.transform);
        }
    }

    void ScrollrectToBottom(ScrollRect InScrollRect)
    {
        StartCoroutine(ScrollrectToBottom_Coroutine(InScrollRect));
    }

    /// <summary>
    /// Waits two frame ends so the destroyed and newly added views are laid out before scrolling;
    /// scrollbar value 0 is taken as the bottom.
    /// </summary>
    IEnumerator ScrollrectToBottom_Coroutine(ScrollRect InScrollRect)
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        InScrollRect.verticalScrollbar.value = 0.0f;
    }

    /// <summary>
    /// Escape also lands here: inside a discussion it returns to a refreshed preview list,
    /// otherwise it raises OnAppQuit.
    /// </summary>
    public void HandleBack()
    {

        if (CurrentContact != null)
        {
            CurrentContact = null;
            DiscussionPanel.SetActive(false);
            DiscussionPreviewsPanel.SetActive(true);

            RefreshMessagePreviews();
        }
        else
        {

            QuitApp();
        }
    }

    public void QuitApp() {

        OnAppQuit.Invoke();
    }
}
