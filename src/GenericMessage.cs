/*
 * Displays a message as either text or an emoji image, turning one child on and the other off.
 */
using UnityEngine;
using UnityEngine.UI;

public class GenericMessage : MonoBehaviour {

    public Text TextRef;
    public Image ImageRef;

    public void SetMessage(Message InMessage) {

        // An emoji takes precedence, so Text is shown only when Emoji is null.
        if (InMessage.Emoji != null)
        {

            SetEmoji(InMessage.Emoji.Image);
        }
        else {

            SetText(InMessage.Text);
        }
    }

    public void SetText(string Text) {

        ImageRef.gameObject.SetActive(false);
        TextRef.gameObject.SetActive(true);

        TextRef.text = Text;
    }

    public void SetEmoji(Sprite Image) {

        TextRef.gameObject.SetActive(false);
        ImageRef.gameObject.SetActive(true);

        ImageRef.sprite = Image;
    }
}
