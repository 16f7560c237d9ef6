/*
 * Invokes the inspector-configured event once when Start runs, so scene wiring can trigger actions
 * at startup.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnStartEvent : MonoBehaviour
{
    [System.Serializable]
    public class OnStartUnityEvent : UnityEvent { }

    [SerializeField]
    public OnStartUnityEvent onStartEvent;

    private void Start()
    {
        onStartEvent.Invoke();
    }
}
