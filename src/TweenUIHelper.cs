/*
 * Wraps TweenRectTransform in instance methods taking a single RectTransform and passing no
 * completion callback. Show methods also activate the panel's GameObject.
 */
using UnityEngine;

public class TweenUIHelper : MonoBehaviour {

		/// <summary>
		/// Activates the panel and tweens it to zero from wherever it currently is.
		/// </summary>
		public void Show(RectTransform recPanel) {

				recPanel.gameObject.SetActive(true);

				TweenRectTransform.ShowPanel(recPanel, null);
		}

		/// <summary>
		/// Snaps to zero and cancels any running tween, without activating the GameObject.
		/// </summary>
		public void ForceShow(RectTransform recPanel) {

				TweenRectTransform.ForceShow(recPanel, null);
		}

		/// <summary>
		/// Snap one screen-span below, activate, then slide to zero, so the slide always starts
		/// from the same edge.
		/// </summary>
		public void ShowDownToUp(RectTransform recPanel) {

				TweenRectTransform.ForceDown(recPanel, null);

				recPanel.gameObject.SetActive(true);

				TweenRectTransform.ShowPanel(recPanel, null);
		}

		public void ShowUpToDown(RectTransform recPanel) {

				TweenRectTransform.ForceUp(recPanel, null);

				recPanel.gameObject.SetActive(true);

				TweenRectTransform.ShowPanel(recPanel, null);
		}

		public void ShowLeftToRight(RectTransform recPanel) {

				TweenRectTransform.ForceLeft(recPanel, null);

				recPanel.gameObject.SetActive(true);

				TweenRectTransform.ShowPanel(recPanel, null);
		}

		public void ShowRightToLeft(RectTransform recPanel) {

				TweenRectTransform.ForceRight(recPanel, null);

				recPanel.gameObject.SetActive(true);

				TweenRectTransform.ShowPanel(recPanel, null);
		}



		/// <summary>
		/// Hide methods slide the panel off but never deactivate it, so it stays active once
		/// off-screen.
		/// </summary>
		public void HidePanelLeft(RectTransform recPanel) {

				TweenRectTransform.HidePanelLeft(recPanel, null);
		}

		public void HidePanelRight(RectTransform recPanel) {

				TweenRectTransform.HidePanelRight(recPanel, null);
		}

		public void HidePanelUp(RectTransform recPanel) {

				TweenRectTransform.HidePanelUp(recPanel, null);

		}

		public void HidePanelDown(RectTransform recPanel) {

				TweenRectTransform.HidePanelDown(recPanel, null);
		}


}
