using UnityEngine;

/// <summary>
/// State machine behaviour that queues a voicemail from the named contact with the operator each
/// time this state is entered.
/// </summary>
public class FSM_AddNewOperatorMesage : StateMachineBehaviour {

    public string ContactName;
    public AudioClip VocalMessage;

    //OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {

        var NewMessage = new SoundMessage();

        // Looks the contact up by name, creating it with no avatar if no contact has that name
        // yet.
        NewMessage.From = ContactManager.Instance.GetOrCreateNewContact(ContactName);
        NewMessage.Audio = VocalMessage;

        OperatorManager.Instance.AddNewMessage(NewMessage);
    }
}
