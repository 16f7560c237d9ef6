using UnityEngine;

public class FSM_WaitForAnswer : StateMachineBehaviour {
    
    public string ContactName = "Unknown";
    public string TriggerName = "CorrectAnswer";

    public Emoji ExpectedEmoji;

    private Animator AnimatorCache;

    //OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {

        AnimatorCache = animator;
        // Cleared on entry so a trigger still set from an earlier answer does not pass this wait
        // at once.
        AnimatorCache.ResetTrigger(TriggerName);

        GameObject messageApp = PersOS.FindApp(App.Messaging);
        MessagingAppManager messageAppManager = messageApp.GetComponent<MessagingAppManager>();

        messageAppManager.OnNewMessageSent += HandleOnNewMessageSent;
    }

    /// <summary>
    /// Fires only for a message the player sent to the named contact carrying the expected emoji;
    /// text messages have no Emoji and are ignored.
    /// </summary>
    private void HandleOnNewMessageSent(Contact InContact, Message InMessage) {

        Contact c = ContactManager.Instance.GetContact(ContactName);
        if (c == InContact && InMessage.SendFromMe && InMessage.Emoji != null && InMessage.Emoji.Signification == ExpectedEmoji) {

            AnimatorCache.SetTrigger(TriggerName);
        }
    }

    //OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {

        GameObject messageApp = PersOS.FindApp(App.Messaging);
        MessagingAppManager messageAppManager = messageApp.GetComponent<MessagingAppManager>();

        // Unsubscribing on exit stops answers sent after this state is left from setting the
        // trigger.
        messageAppManager.OnNewMessageSent -= HandleOnNewMessageSent;
    }
}
