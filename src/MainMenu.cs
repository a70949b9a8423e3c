/*
 * Main menu screen. Escape or Home shows an interstitial and then quits the app. Each show
 * displays a top banner, but an interstitial only on the first show per app run. Its three buttons
 * are routed to notifications.
 */
using UnityEngine;
using IceEngine.Patterns;
using IceEngine.Interfaces;

public class MainMenu : BaseUI
{
    /// <summary>
    /// Static so it stays true across scene reloads.
    /// </summary>
    private static bool adShowed = false;

    void Awake()
    {
        enabled = true;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home) )
        {
            UnityFacade.instance().showInterstitial();
            UnityFacade.instance().quit();
        }
    }

    public override void show(System.Action hideEvent = null)
    {
        base.show(hideEvent);

        UnityFacade.instance().showBanner(UnityFacade.BannerPos.Middle_Top);
        if (!adShowed)
        {
            adShowed = true;
            UnityFacade.instance().showInterstitial();
        }
    }

    public void onClick()
    {
        // Clicks are ignored while any popup is open, so dialogs block the menu underneath.
        if (BasePopupUI.hasPopupShow() || null == UIEventTrigger.current)
            return;
        AudioPlayer.instance.playSound(Global.MenuSound.sfx_menu_click.ToString());
        switch (UIEventTrigger.current.name)
        {
            case "StartGame":
                Facade.Instance.SendNotification(Notifications.SHOW_SELECT_CAR);
                break;
            case "CareerBtn":
                Facade.Instance.SendNotification(Notifications.SHOW_CAREER_DLG);
                break;
            case "SettingBtn":
                Facade.Instance.SendNotification(Notifications.SHOW_SETTING);
                break;
        }
    }
} 
