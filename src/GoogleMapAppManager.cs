/*
 * Reads the map app's input field and recenters the map. Text shaped like two decimal numbers
 * becomes a coordinate pair and anything else is sent as an address. A parse failure shows the
 * error panel instead of refreshing.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine.UI;

public class GoogleMapAppManager : MonoBehaviour
{
    public GoogleMap GoogleMapManager;
    public InputField CoordinatesInputField;
    public ErrorPanel ErrorPanel;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void HandleCoordinatesRequest() {

        var isErrorcheckingTriggered = false;
        var errorMessage = string.Empty;

        // Without an input field, the map simply refreshes around its current center.
        if (CoordinatesInputField)
        {
            // x.xxx,y.yyyy (or with return between coordinates)
            Match match = Regex.Match(CoordinatesInputField.text.Trim(), @"^(\-?\d+(\.\d+)?),\s*(\-?\d+(\.\d+)?)$");
            // Groups 1 and 3 are latitude and longitude, and 2 and 4 their fractions. "48.85,
            // -2.3" gives 48.85 and -2.3, while "Paris" does not match and becomes the address.
            if (match.Success && match.Groups.Count == 5)
            {                
                var lat = 0.0f;
                var longit = 0.0f;
                if (Single.TryParse(match.Groups[1].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out lat) && Single.TryParse(match.Groups[3].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out longit))
                {
                    // The address is cleared because GoogleMap prefers a non-empty address over
                    // coordinates.
                    this.GoogleMapManager.centerLocation.address = string.Empty;
                    this.GoogleMapManager.centerLocation.latitude = lat;
                    this.GoogleMapManager.centerLocation.longitude = longit;
                }
                else {

                    isErrorcheckingTriggered = true;
                    errorMessage = "Bad coordinates format.";
                } 
            }
            else
            {
                this.GoogleMapManager.centerLocation.address = CoordinatesInputField.text;
            }
        }

        if(isErrorcheckingTriggered) {

            ErrorPanel.TriggerErrorMessage(errorMessage);
        }
        else {

            GoogleMapManager.Refresh();
        }
    }
}
