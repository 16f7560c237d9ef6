/*
 * One chat entry, either text or emoji, marked by who sent it and timestamped from TimeManager
 * when created.
 */
using UnityEngine;
using System;

public class Message
{
    public bool SendFromMe;

    public string Text;
    public EmojiDatas Emoji;

    public DateTime ReceptionDateTime;

    /// <summary>
    /// Leaves ReceptionDateTime at the DateTime default and both Text and Emoji null.
    /// </summary>
    public Message() { }
    public Message(string InText, bool InSendFromMe)
    {
        this.Text = InText;
        this.SendFromMe = InSendFromMe;
        this.ReceptionDateTime = TimeManager.GetCurrentTime();
    }

    public Message(EmojiDatas InEmojiData, bool InSendFromMe)
    {
        this.Emoji = InEmojiData;
        this.SendFromMe = InSendFromMe;
        this.ReceptionDateTime = TimeManager.GetCurrentTime();
    }
}
