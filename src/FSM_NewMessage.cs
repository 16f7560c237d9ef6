using UnityEngine;

public class FSM_NewMessage : StateMachineBehaviour
{
    public string ContactName;
    public string SentenceKey;

    //OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {

        // Creates the contact on first use, so a story state can message from a name not yet
        // listed.
        Contact SMSFromContact = ContactManager.Instance.GetOrCreateNewContact(ContactName);
        // Used as is, unlike the answering-machine state, which formats the sentence with a time.
        string SMSMessage = CSVReader.GetSentence(SentenceKey);

        GameObject messageApp = PersOS.FindApp(App.Messaging);
        MessagingAppManager messageAppManager = messageApp.GetComponent<MessagingAppManager>();

        messageAppManager.ReceiveNewMessage(SMSFromContact, SMSMessage);
    }
}
