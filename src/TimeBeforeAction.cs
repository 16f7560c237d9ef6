/*
 * Fires its event once, timer seconds after Start, through MonoBehaviour.Invoke by method name.
 */
using UnityEngine;
using UnityEngine.Events;

public class TimeBeforeAction : MonoBehaviour
{
    public float timer;

    public InvokeAfterTimeUnityEvent onTimeFinish;

    [System.Serializable]
    public class InvokeAfterTimeUnityEvent : UnityEvent { }

    // Use this for initialization
    void Start()
    {
        // The string must match MethodLauncher; renaming the method stops the event.
        Invoke("MethodLauncher", timer);
    }

    void MethodLauncher()
    {
        onTimeFinish.Invoke();
    }
}
