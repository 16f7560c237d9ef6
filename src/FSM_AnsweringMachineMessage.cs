/*
 * On entering its animator state, sends the messaging app a text from the named contact. The
 * sentence comes from CSVReader by key and is formatted with the current time shifted by the set
 * offsets.
 */
using UnityEngine;
using System;

public class FSM_AnsweringMachineMessage : StateMachineBehaviour {

    public string ContactName;
    public string SentenceKey;

    public int MinuteOffset;
    public int SecondsOffet;

    //OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {

        DateTime CurrentTime = TimeManager.GetCurrentTime();
        CurrentTime = CurrentTime.AddMinutes(MinuteOffset);
        CurrentTime = CurrentTime.AddSeconds(SecondsOffet);

        // The shifted time fills placeholder {0}: with MinuteOffset 5 and SecondsOffet 30 at
        // 10:00:00, it gives 10:05:30.
        string finalMessage = string.Format(CSVReader.GetSentence(SentenceKey), CurrentTime);

        Contact SMSFromContact = ContactManager.Instance.GetOrCreateNewContact(ContactName);

        GameObject messageApp = PersOS.FindAppData(App.Messaging).AppGo;
        MessagingAppManager messageAppManager = messageApp.GetComponent<MessagingAppManager>();

        messageAppManager.ReceiveNewMessage(SMSFromContact, finalMessage);
    }
}
