/*
 * Dials a typed number and plays an operator call as a chain of audio clips. PlaySound starts a
 * clip and marks the call active. Update notices when the clip ends, stops it and raises
 * OnCallCompleted. For the operator, that handler plays the next queued message after 0.25 s and
 * removes it from the list. Once the list is empty, the handler unsubscribes and shows the number
 * panel again.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class CallScript : MonoBehaviour
{
    public TweenUIHelper TweenHelper;

    public RectTransform NumberPanel;
    public Text NumbersField;

    private AudioSource _audio;
    private bool _isCalling;
    private OperatorMessage _currentOperatorMessage;

    [System.Serializable]
    public class MusicUnityEvent : UnityEvent { }

    [SerializeField]
    public MusicUnityEvent onPlayEvent;
    [SerializeField]
    public MusicUnityEvent onStopEvent;

    private event System.Action OnCallCompleted;

    void Awake()
    {
        _audio = this.GetComponent<AudioSource>();
        _isCalling = false;
    }

    public void PlaySound(AudioClip soundClip)
    {
        if (_audio == null)
        {
            _audio = this.GetComponent<AudioSource>();
        }

        _audio.clip = soundClip;
        _audio.Play();

        _isCalling = true;

        onPlayEvent.Invoke();
    }

    public void StopSound()
    {
        _isCalling = false;
        _audio.Stop();

        onStopEvent.Invoke();
    }

    void Update()
    {
        if (_isCalling && !_audio.isPlaying)
        {
            // on est sorti du bloc audio
            StopSound();

            if (OnCallCompleted != null)
            {
                OnCallCompleted();
            }
        }
    }

    public void Call()
    {
        Call(NumbersField.text);
    }

    public void Call(string Numbers)
    {
        TweenHelper.HidePanelRight(NumberPanel);

        // Only "123" starts a call; any other number just hides the panel.
        switch (Numbers)
        {
            case "123": CallOperator();break;
        }
    }

    public void HangUp()
    {
        TweenHelper.ForceShow(NumberPanel);
    }

    void CallOperator()
    {
        _currentOperatorMessage = OperatorManager.Instance.CallOperator();

        PlaySound(_currentOperatorMessage.OperatorSoundMsg);

        // Subscribing after PlaySound works because completion is checked only in Update; each
        // CallOperator call adds one more subscription.
        OnCallCompleted += HandleOnCallCompleted;
    }

    void HandleOnCallCompleted()
    {
        if (_currentOperatorMessage.Messages.Count > 0)
        {
            Invoke("TransmitNextOperatorMessage", 0.25f);
        }
        else
        {
            OnCallCompleted -= HandleOnCallCompleted;
            HangUp();
        }
    }

    void TransmitNextOperatorMessage()
    {
        SoundMessage SoundMsg = _currentOperatorMessage.Messages[0];

        PlaySound(SoundMsg.Audio);

        // Removing the played message shrinks the list, so HandleOnCallCompleted eventually
        // reaches the empty case and hangs up.
        _currentOperatorMessage.Messages.RemoveAt(0);
    }
}
