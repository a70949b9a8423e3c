/*
 * Popup that hides the car platform while shown and restores it when hidden, by sending
 * UPDATE_CAR_PLATFORM notifications that MainMenuMediator handles.
 */
using UnityEngine;
using IceEngine.Patterns;
using IceEngine.Interfaces;

public class CoinNotEnough : BasePopupUI
{
    void Awake()
    {
        // Turns off per-frame callbacks for this component; visibility is left to show and hide.
        enabled = false;
    }

    public override void show(System.Action hideEvent = null)
    {
        base.show(hideEvent);
        Facade.Instance.SendNotification(Notifications.UPDATE_CAR_PLATFORM, false);
    }

    public override void hide()
    {
        base.hide();
        Facade.Instance.SendNotification(Notifications.UPDATE_CAR_PLATFORM, true);
    }

    public void onClick()
    {
        if (null == UIEventTrigger.current)
            return;
        AudioPlayer.instance.playSound(Global.MenuSound.sfx_menu_click.ToString());
        switch (UIEventTrigger.current.name)
        {
            // Both buttons only close the popup.
            case "NoBtn":
                hide();
                break;
            case "YesBtn":
                hide();
                break;
        }
    }
} 
