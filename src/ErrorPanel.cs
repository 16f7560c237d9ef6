/*
 * Shows or hides a modal error box by switching a CanvasGroup's visibility and input, together
 * with an input-blocking object. Code opens it with TriggerErrorMessage, and the confirm handler
 * hides it and raises OnErrorMessageCompleted. The Display flag is checked every frame, even in
 * edit mode, and also toggles the box.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[ExecuteInEditMode]
public class ErrorPanel : MonoBehaviour {

    public bool Display;
    public GameObject InputCanceller;
    public GameObject ErrorMessageBox;
    public Text ErrorMessageText;

    private CanvasGroup CanvasGroupCache;
    private Vector2 MessageBoxLocation;
    private bool OldDisplay;

    public event Action OnErrorMessageCompleted;

    // Use this for initialization
    void Start () {

        CanvasGroupCache = GetComponent<CanvasGroup>();
        EnableMessage(false);

        // The box is hidden above no matter what Display says, so a Display that is already true
        // at start shows nothing until it changes.
        OldDisplay = Display;
    }
	
	// Update is called once per frame
	void Update () {

        if(Display != OldDisplay) {

            OldDisplay = Display;

            EnableMessage(Display);
        }
    }

    public void TriggerErrorMessage(string errorMessage) {

        ErrorMessageText.text = errorMessage;

        // Display is left untouched here, so the Update watcher does not hide the box again.
        EnableMessage(true);
    }

    public void HandleErrorPanelValidation() {

        EnableMessage(false);

        if(OnErrorMessageCompleted != null)
            OnErrorMessageCompleted();
        
    }

    public void EnableMessage(bool Enable) {

        if (Enable)
        {
            InputCanceller.SetActive(true);

            CanvasGroupCache.alpha = 1.0f;
            CanvasGroupCache.interactable = true;
            CanvasGroupCache.blocksRaycasts = true;
        }
        else {

            InputCanceller.SetActive(false);

            CanvasGroupCache.alpha = 0.0f;
            CanvasGroupCache.interactable = false;
            CanvasGroupCache.blocksRaycasts = false;
        }
    }
}
