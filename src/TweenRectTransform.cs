/*
 * Positions UI panels through their anchoredPosition, either instantly (Force methods) or by a
 * per-frame coroutine tween. Each off-screen offset is the panel's anchor span times the screen
 * size, so a full-span panel moves exactly one screen away, while zero is its resting, visible
 * place. Animated moves attach an EmptyRectTransformComponent to the panel to run the coroutine
 * and stop any coroutine already running there, so one panel has at most one tween at a time.
 * ForceShow also cancels a running tween.
 */
using UnityEngine;
using System.Collections;

public static class TweenRectTransform
{

	/// <summary>
	/// Completion callback, invoked only by the animated methods once the panel reaches its target.
	/// </summary>
	public delegate void OnTweenOver();

	public static void ForceLeft(RectTransform recPanel, OnTweenOver tweenEnd = null) {

				// Example: anchors 0 to 1 on a 1080-pixel-wide screen give (-1080, 0), one full
				// screen to the left.
				Vector2	vecPosition = new Vector2 (-(recPanel.anchorMax.x - recPanel.anchorMin.x) * Screen.width, 0);

				recPanel.anchoredPosition = vecPosition;
	}

	public static void ForceShow(RectTransform recPanel, OnTweenOver tweenEnd = null) {

				// Stopping the helper's coroutines cancels a tween in flight, which would
				// otherwise keep pulling the panel away from zero after this snap.
				EmptyRectTransformComponent cptEmpty = recPanel.GetComponent<EmptyRectTransformComponent>();

				if(cptEmpty == null) {
						cptEmpty =  recPanel.gameObject.AddComponent<EmptyRectTransformComponent>();
				} else {
						cptEmpty.StopAllCoroutines();
				}

				recPanel.anchoredPosition = Vector2.zero;

	}

	public static void ForceRight(RectTransform recPanel, OnTweenOver tweenEnd = null) {

				Vector2	vecPosition = new Vector2 ((recPanel.anchorMax.x - recPanel.anchorMin.x) * Screen.width, 0);

				recPanel.anchoredPosition = vecPosition;

	}

	public static void ForceUp(RectTransform recPanel, OnTweenOver tweenEnd = null) {

				Vector2	vecPosition = new Vector2 (0, (recPanel.anchorMax.y - recPanel.anchorMin.y) * Screen.height);

				recPanel.anchoredPosition = vecPosition;

	}

	public static void ForceDown(RectTransform recPanel, OnTweenOver tweenEnd = null) {

				Vector2	vecPosition = new Vector2 (0, -(recPanel.anchorMax.y - recPanel.anchorMin.y) * Screen.height);

				recPanel.anchoredPosition = vecPosition;

	}



	/// <summary>
	/// Animated counterpart of ForceLeft, using the same offset.
	/// </summary>
	public static void HidePanelLeft(RectTransform recPanel, OnTweenOver tweenEnd = null) {

				Vector2	vecPosition = new Vector2 (-(recPanel.anchorMax.x - recPanel.anchorMin.x) * Screen.width, 0);

				MovePanel (recPanel, vecPosition, tweenEnd);

	}

	public static void HidePanelRight(RectTransform recPanel, OnTweenOver tweenEnd = null) {

				Vector2	vecPosition = new Vector2 ((recPanel.anchorMax.x - recPanel.anchorMin.x) * Screen.width, 0);

				MovePanel (recPanel, vecPosition, tweenEnd);

	}

	public static void HidePanelUp(RectTransform recPanel, OnTweenOver tweenEnd = null) {

				Vector2	vecPosition = new Vector2 (0, (recPanel.anchorMax.y - recPanel.anchorMin.y) * Screen.height);

				MovePanel (recPanel, vecPosition, tweenEnd);
	}

	public static void HidePanelDown(RectTransform recPanel, OnTweenOver tweenEnd = null) {

				Vector2	vecPosition = new Vector2 (0, -(recPanel.anchorMax.y - recPanel.anchorMin.y) * Screen.height);

				MovePanel (recPanel, vecPosition, tweenEnd);
	}

	/// <summary>
	/// Tweens back to zero, the panel's resting place.
	/// </summary>
	public static void ShowPanel(RectTransform recPanel, OnTweenOver tweenEnd = null) {
		 
				Vector2	vecPosition = Vector2.zero;

				MovePanel (recPanel, vecPosition, tweenEnd);
	}

	/// <summary>
	/// Bare MonoBehaviour whose only role is to host coroutines, since a static class cannot start
	/// one.
	/// </summary>
	public class EmptyRectTransformComponent : MonoBehaviour {}

	private static void MovePanel(RectTransform recPanel, Vector2 vecPosition, OnTweenOver tweenEnd) {

				EmptyRectTransformComponent cptEmpty = recPanel.GetComponent<EmptyRectTransformComponent>();

				if(cptEmpty == null) {
						cptEmpty =  recPanel.gameObject.AddComponent<EmptyRectTransformComponent>();
				} else {
						// Stopping the previous coroutine makes a new move replace an unfinished
						// one instead of two tweens fighting over the position.
						cptEmpty.StopAllCoroutines();
				}

				cptEmpty.StartCoroutine(TweenEnumerator(recPanel, vecPosition, tweenEnd));

	}

	/// <summary>
	/// Each frame lerps from the current position toward the target with t = timer/duration, so the
	/// start point moves every frame and the motion eases out. At timer 5, t is 0.5 and that frame
	/// covers half the remaining distance. Duration is in seconds of Time.deltaTime.
	/// </summary>
	private static IEnumerator TweenEnumerator(RectTransform rec, Vector2 vecPosition, OnTweenOver tweenEnd) {

				float timer = 0.0f;
				const float duration = 10;	//time to complete

				while(timer < duration) {

						rec.anchoredPosition = Vector2.Lerp(rec.anchoredPosition, vecPosition, timer/duration);

						timer += Time.deltaTime;

						yield return null;
				}

				// The loop exits before t reaches 1, so the panel is snapped exactly onto the
				// target.
				rec.anchoredPosition  = vecPosition;

				// Fires once, after the snap; a tween stopped by a newer move never calls its
				// callback.
				if(tweenEnd != null) tweenEnd();

	}
}
