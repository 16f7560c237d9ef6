/*
 * Refreshes its Text every frame with the current HH:mm time or weekday name from TimeManager,
 * chosen by actualTimeText.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UITime : MonoBehaviour {

    public enum TIME_NEEDED
    {
        Hours,
        Day
    }

    public TIME_NEEDED actualTimeText;
    private Text _refText;

    // Use this for initialization
    void Start () {
        _refText = this.GetComponent<Text>();
    }

    // Update is called once per frame
    void Update () {
        // The label is rewritten each frame even when the value has not changed.
        if (actualTimeText == TIME_NEEDED.Hours)
            _refText.text = TimeManager.GetCurrentHoursFormats();
        else if (actualTimeText == TIME_NEEDED.Day)
            _refText.text = TimeManager.GetCurrentDaysFormats();
    }
}
