/*
 * Draws one block of consecutive messages from a single sender, one item per message under a
 * content root, with the background alternating by block position. SetMessageDatas stores the list
 * and rebuilds at once, and Refresh destroys the old items before creating new ones.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MessageView : MonoBehaviour {

    public GameObject MessageItemViewPrefab;
    public GameObject EmojiMessageItemViewPrefab;
    public GameObject MessageItemViewContentRoot;

    public Color ColorPeer;
    public Color ColorOdd;

    private Contact ContactRef;
    private List<Message> CurrentMessages;

    public void SetContact(Contact InContact) {

        ContactRef = InContact;
    }

    public void SetMessageDatas(int PositionIndex, List<Message> InMessages) {

        CurrentMessages = InMessages;

        var image = GetComponent<Image>();
        // Even positions use ColorPeer and odd ones ColorOdd.
        image.color = PositionIndex % 2 == 0 ? ColorPeer : ColorOdd;

        Refresh();
    }

    public void Refresh()
    {
        CleanMessages();

        for (int i = 0; i < CurrentMessages.Count; i++)
        {
            var isEmojiMessage = CurrentMessages[i].Emoji != null;
            // Emoji messages use their own prefab; both prefabs are expected to carry a
            // MessageItemView.
            var go = Instantiate(isEmojiMessage ? EmojiMessageItemViewPrefab : MessageItemViewPrefab);
            var messageItemView = go.GetComponent<MessageItemView>();

            // Time shows on the last message of each same-minute run: 10:01, 10:01, 10:02 shows it
            // on the second and third. The whole date down to the minute is compared.
            var displayTime = (i + 1 < CurrentMessages.Count) ? (CurrentMessages[i].ReceptionDateTime.Ticks / System.TimeSpan.TicksPerMinute != CurrentMessages[i + 1].ReceptionDateTime.Ticks / System.TimeSpan.TicksPerMinute) : true;
            messageItemView.SetDatas(CurrentMessages[i], displayTime);
            go.transform.SetParent(MessageItemViewContentRoot.transform);
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so old items still count as children until
    /// then.
    /// </summary>
    private void CleanMessages()
    {
        foreach (Transform t in MessageItemViewContentRoot.transform)
        {
            Destroy(t.gameObject);
        }
    }
}
