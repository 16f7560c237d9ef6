/*
 * Acts as the phone's app registry and notification router. One instance, set in Awake, holds
 * AppData entries tying an App value to its window and desktop icon. The static finders scan these
 * entries in order and return the first match or null. Opening an app records it as current,
 * clears its icon's notifications and tweens its window up. Closing tweens the window down and
 * clears the record. While an app is current, new notifications for it are dropped.
 */
using UnityEngine;

public enum LifeType
{
    Touch,
    Sound,
    Battery,
    Image,
    Multimedia
}

public enum YesOrNo
{
    Yes,
    No
}

public class PersOS : MonoBehaviour
{
    /// <summary>
    /// Holds whichever PersOS woke last; every static member goes through it, so none work before
    /// an Awake.
    /// </summary>
    public static PersOS Instance
    {
        get;
        private set;
    }

    public bool DisableAllAppAtStart;

    public TweenUIHelper TweenHelper;

    public AppData[] AppDatas;

    /// <summary>
    /// App currently shown, or null; Intern_AddNotification reads it to drop notifications for the
    /// open app.
    /// </summary>
    AppData CurrentOpenedApp;

    #region Unity life cycle
    void Awake()
    {
        Instance = this;

        CurrentOpenedApp = null;
    }

    void Start()
    {
        // Deactivates every app window except those whose AppType is App.Home.
        if (DisableAllAppAtStart)
        {
            foreach (AppData OneApp in Instance.AppDatas)
            {
                OneApp.AppGo.SetActive(OneApp.AppType == App.Home);
            }
        }
    }
    #endregion

    #region Static 
    /// <summary>
    /// With duplicate AppType entries, the first in AppDatas wins.
    /// </summary>
    public static AppData FindAppData(App InApp)
    {
        foreach (AppData OneApp in Instance.AppDatas)
        {
            if (OneApp.AppType == InApp)
            {
                return OneApp;
            }
        }

        return null;
    }

    public static GameObject FindApp(App InApp)
    {
        AppData FoundApp = FindAppData(InApp);

        return FoundApp != null ? FoundApp.AppGo : null;
    }

    public static GameObject FindAppIcon(App InApp)
    {
        AppData FoundApp = FindAppData(InApp);

        return FoundApp != null ? FoundApp.DesktopAppIconGo : null;
    }

    /// <summary>
    /// Matches by GameObject reference, so only the exact icon object stored in AppData is found.
    /// </summary>
    public static AppData FindAppDatasByAppIcon(GameObject InAppIcon)
    {
        foreach (AppData OneApp in Instance.AppDatas)
        {
            if (OneApp.DesktopAppIconGo == InAppIcon)
            {
                return OneApp;
            }
        }

        return null;
    }

    public static AppData FindAppDatasByAppGo(GameObject InAppGo)
    {
        foreach (AppData OneApp in Instance.AppDatas)
        {
            if (OneApp.AppGo == InAppGo)
            {
                return OneApp;
            }
        }

        return null;
    }
    #endregion

    #region Intern

    public void Intern_AddNotificationByAppIcon(GameObject InAppIcon)
    {
        AppData FoundApp = FindAppDatasByAppIcon(InAppIcon);

        if (FoundApp != null)
        {
            if (FoundApp.DesktopAppIconGo == InAppIcon)
            {
                Notifiable NotifiableApp = FoundApp.DesktopAppIconGo.GetComponent<Notifiable>();

                // Icons without a Notifiable component are skipped.
                if (NotifiableApp)
                {
                    NotifiableApp.AddNotification();
                }
            }
        }
    }

    //Set a new notifications to the Icon of the app 
    public void Intern_AddNotification(App InApp)
    {
        GameObject AppIcon = FindAppIcon(InApp);

        // No badge is added for the app already on screen.
        if (CurrentOpenedApp != null && CurrentOpenedApp.AppType == InApp)
        {
            return;
        }

        if (AppIcon)
        {
            Notifiable NotifiableApp = AppIcon.GetComponent<Notifiable>();

            if (NotifiableApp)
            {
                NotifiableApp.AddNotification();
            }
        }
    }

    public void Intern_ClearNotificationsByAppIcon(GameObject InAppIcon)
    {
        AppData FoundApp = FindAppDatasByAppIcon(InAppIcon);

        if (FoundApp != null)
        {
            if (FoundApp.DesktopAppIconGo == InAppIcon)
            {
                Notifiable NotifiableApp = FoundApp.DesktopAppIconGo.GetComponent<Notifiable>();

                if (NotifiableApp)
                {
                    NotifiableApp.ClearNotifications();
                }
            }
        }
    }

    //Clear all notifications of the Icon
    public void Intern_ClearNotifications(App InApp)
    {
        GameObject AppIcon = FindAppIcon(InApp);

        if (AppIcon)
        {
            Notifiable NotifiableApp = AppIcon.GetComponent<Notifiable>();

            if (NotifiableApp)
            {
                NotifiableApp.ClearNotifications();
            }
        }
    }
    #endregion

    #region Extern
    //Set a new notifications to the Icon of the app 
    public static void AddNotification(App InApp)
    {
        // Static entry points forward to Instance, so callers need no reference to the component.
        Instance.Intern_AddNotification(InApp);
    }

    //Clear all notifications of the Icon
    public static void ClearNotifications(App InApp)
    {
        Instance.Intern_ClearNotifications(InApp);
    }
    #endregion

    #region Intern
    //Open the correct App when User Click on Icon
    public void Intern_OpenApp(GameObject InAppIcon)
    {
        // The icon must be registered, or the AppType access below throws; opening while another
        // app is current replaces the record without hiding the earlier window.
        CurrentOpenedApp = FindAppDatasByAppIcon(InAppIcon);

        //Clear all notifications
        Intern_ClearNotifications(CurrentOpenedApp.AppType);

        //Show the app
        TweenHelper.ShowDownToUp(CurrentOpenedApp.AppGo.GetComponent<RectTransform>());
    }

    //Close the App when user hit "Home" Button
    public void Intern_CloseApp()
    {
        // With no open app this does nothing.
        if (CurrentOpenedApp != null)
        {
            TweenHelper.HidePanelDown(CurrentOpenedApp.AppGo.GetComponent<RectTransform>());

            CurrentOpenedApp = null;
        }
    }
    #endregion

    #region Extern
    //Open the correct App when User Click on Icon
    public static void OpenApp(GameObject InAppIcon)
    {
        Instance.Intern_OpenApp(InAppIcon);
    }

    //Close the App when user hit "Home" Button
    public static void CloseApp()
    {
        Instance.Intern_CloseApp();
    }
    #endregion

}
