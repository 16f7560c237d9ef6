/*
 * Maps one Emoji value to the sprite that draws it.
 */
using UnityEngine;

[System.Serializable]
public class EmojiDatas
{
    public Emoji Signification;
    public Sprite Image;
}
