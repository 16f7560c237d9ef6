/*
 * Shows a counter badge on this object, made from a prefab at the first notification and
 * destroyed, with its count, on clear.
 */
using UnityEngine;
using UnityEngine.UI;

public class Notifiable : MonoBehaviour {

    public GameObject NotificationPanelPrefab;

    private GameObject NotificationRef;
    private int NumNotifications;

    public void AddNotification() {

        if (NotificationRef == null) {

            NotificationRef = Instantiate(NotificationPanelPrefab);

            // Passing false keeps the prefab's local layout rather than its world position.
            NotificationRef.GetComponent<RectTransform>().SetParent(transform, false);
        }

        var text = NotificationRef.GetComponentInChildren<Text>();
        if (text)
        {
            // Counts only when the badge has a Text child, so three calls show 3.
            NumNotifications++;
            text.text = NumNotifications.ToString();
        }
    }

    public void ClearNotifications() {

        if (NotificationRef) {

            Destroy(NotificationRef);
            NotificationRef = null;
            NumNotifications = 0;
        }
    }
}
