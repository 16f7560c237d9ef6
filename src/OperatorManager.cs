/*
 * Queues voice messages for an operator line; CallOperator hands back every pending one with an
 * intro clip and empties the queue.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SoundMessage {
    public Contact From;
    public AudioClip Audio;
}

[System.Serializable]
public class OperatorMessage {

    public AudioClip OperatorSoundMsg;

    public List<SoundMessage> Messages;
}

public class OperatorManager : MonoBehaviour {

    public static OperatorManager Instance { get; private set; }

    public AudioClip YouHaveMessageAudio;

    public AudioClip YouHaveNoMessageAudio;

    List<SoundMessage> Messages;

    void Awake() {

        Instance = this;

        Messages = new List<SoundMessage>();

    }

    public void AddNewMessage(SoundMessage NewSoundMessage) {

        Messages.Add(NewSoundMessage);
    }

    public OperatorMessage CallOperator() {

        var newMessage = new OperatorMessage();

        // With two messages pending, the caller gets YouHaveMessageAudio and both messages;
        // calling again gives YouHaveNoMessageAudio and an empty list.
        newMessage.OperatorSoundMsg = Messages.Count > 0 ? YouHaveMessageAudio : YouHaveNoMessageAudio;

        // The list is copied before Clear, so the returned one is not emptied with the queue.
        newMessage.Messages = new List<SoundMessage>(Messages);
        Messages.Clear();

        return newMessage;
    }
}
