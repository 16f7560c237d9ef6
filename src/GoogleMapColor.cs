/*
 * Declares ten color names as an enum, black at zero.
 */
using UnityEngine;

public enum GoogleMapColor {black, brown, green, purple, yellow, blue, gray, orange, red, white}
