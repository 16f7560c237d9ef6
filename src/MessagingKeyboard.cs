/*
 * Holds the single emoji picked on the messaging keyboard and shows it in the input slot; GetInput
 * returns null when nothing is picked.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessagingKeyboard : MonoBehaviour {

    public Image KeyboardInputRef;

    private EmojiDatas CurrentEmojiDatas;

    // Use this for initialization
    void Start () {

        ClearInput();
    }

    public void SetInput(EmojiImageSet InEmojiDatasSet)
    {
        KeyboardInputRef.gameObject.SetActive(true);

        // The emoji comes from the EmojiImageSet's cached lookup for its Emoji value.
        var emojiDatas = InEmojiDatasSet.GetEmojiDatas();

        KeyboardInputRef.sprite = emojiDatas.Image;
        CurrentEmojiDatas = emojiDatas;
    }

    public void ClearInput()
    {
        CurrentEmojiDatas = null;
        KeyboardInputRef.gameObject.SetActive(false);
    }

    public EmojiDatas GetInput() {

        return CurrentEmojiDatas;
    }
}
