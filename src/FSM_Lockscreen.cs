using UnityEngine;

public class FSM_Lockscreen : StateMachineBehaviour {

    private Animator AnimatorRef;

    //OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {

        // Kept because the slider callback receives no animator but must still set the parameter.
        AnimatorRef = animator;

        TweenUIHelper foundTweenHelper = FindObjectOfType<TweenUIHelper>();
        if (foundTweenHelper) {

            var lockScreenApp = PersOS.FindApp(App.Lockscreen);
            if (lockScreenApp)
            {
                foundTweenHelper.Show(lockScreenApp.GetComponent<RectTransform>());
                var uiSliderControl = lockScreenApp.GetComponentInChildren<UISliderControl>();
                uiSliderControl.OnLockScreenStateChanged += HandleOnLockScreenStateChanged;

                // Stays true until the slider raises its state-changed event.
                animator.SetBool("IsLockscreenLocked", true);
            }
            else
            {
                Debug.LogError("Lock screen not found !");
            }

               
        } else {

            Debug.LogError("No TweenUIHelper found !");
        }
    }

    /// <summary>
    /// IsLocked is ignored: any change reported by the slider clears the locked flag.
    /// </summary>
    void HandleOnLockScreenStateChanged(bool IsLocked) {

        AnimatorRef.SetBool("IsLockscreenLocked", false);
    }

    //OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {

        var lockScreenApp = PersOS.FindApp(App.Lockscreen);
        if (lockScreenApp)
            lockScreenApp.GetComponentInChildren<UISliderControl>().OnLockScreenStateChanged -= HandleOnLockScreenStateChanged;
    }
}
