/*
 * Pairs an App value with that app's object and its desktop icon.
 */
using UnityEngine;

[System.Serializable]
public class AppData
{

    public App AppType;
    public GameObject AppGo;
    public GameObject DesktopAppIconGo;
}
