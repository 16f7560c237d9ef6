/*
 * Invokes its serialized event once from Start, not on each enable of the object.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnEnableEvent : MonoBehaviour {

  [System.Serializable]
  public class OnEnableUnityEvent : UnityEvent { }

  [SerializeField]
  public OnEnableUnityEvent onEnableEvent;
  // Use this for initialization
  void Start () {
    onEnableEvent.Invoke();
  }

}
