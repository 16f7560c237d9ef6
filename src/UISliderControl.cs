/*
 * Unlocks the lock screen when its slider reaches 1. It disables the slider and slides the parent
 * panel left, deactivating it when the tween ends. It then raises OnLockScreenStateChanged with
 * false.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class UISliderControl : MonoBehaviour
{
    //Variables
    private float _currentTimeBeforeDown;
    private float _timerBeforeDown = 3f;

    private bool AutomaticDown = true;

    private Slider _sliderRef;
    private float oldValue;

    //Event
    public event System.Action<bool> OnLockScreenStateChanged;

    void Awake()
    {
        _sliderRef = GetComponent<Slider>();

        oldValue = _sliderRef.value;
    }

    void Update()
    {
        // Turning interactable off in UnlockPhone keeps this from firing twice.
        if (_sliderRef.interactable)
            if (_sliderRef.value == 1f)
                UnlockPhone();
    }

    void UnlockPhone()
    {
        _sliderRef.interactable = false;

        TweenRectTransform.HidePanelLeft(transform.parent.GetComponent<RectTransform>(), () =>
        {
            transform.parent.gameObject.SetActive(false);
        });

        if (OnLockScreenStateChanged != null)
        {
            OnLockScreenStateChanged(false);
        }
    }
}
