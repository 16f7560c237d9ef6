/*
 * Holds the emoji-to-sprite table; a lookup scans Emojis in order and returns the first matching
 * entry, or null.
 */
using UnityEngine;

public class EmojiManager : MonoBehaviour
{
    public EmojiManager Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public EmojiDatas[] Emojis;

    public EmojiDatas FindEmojiDatasByEmoji(Emoji InEmoji) {

        foreach (var emoji in Emojis)
        {
            if (emoji.Signification == InEmoji) {

                return emoji;
            }
        }


        return null;
    }
}
