/*
 * Renders one message line: its text or emoji sprite, plus the time when asked.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageItemView : MonoBehaviour {

    public Text MessageContentText;
    public Image MessageContentImage;

    public Text TimeText;

    private Message CurrentMessage;

    public void SetDatas(Message InMessage, bool InDisplayDate)
    {
        CurrentMessage = InMessage;

        // Uses a 12-hour clock with the culture's AM/PM mark, so 14:05 shows as 02:05 PM;
        // otherwise the time is blank.
        TimeText.text = InDisplayDate ? CurrentMessage.ReceptionDateTime.ToString("hh:mm tt") : string.Empty;

        if (MessageContentImage != null && InMessage.Emoji != null)
        {

            MessageContentImage.sprite = CurrentMessage.Emoji.Image;

        }
        else if (MessageContentText != null) {

            MessageContentText.text = CurrentMessage.Text;
        }
    }
}
