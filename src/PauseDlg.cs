/*
 * Pause popup. Showing it displays ads, sets GameUI.paused and stops music and sounds; hiding it
 * reverses that.
 */
using UnityEngine;
using IceEngine.Patterns;
using IceEngine.Interfaces;

public class PauseDlg : BasePopupUI 
{
    public override void show(System.Action hideEvent = null)
    {
        UnityFacade.instance().showBanner(UnityFacade.BannerPos.Middle_Bottom);
        UnityFacade.instance().showInterstitial();
        base.show(hideEvent);
        GameUI.paused = true;
        AudioPlayer.instance.pauseMusic();
        AudioPlayer.instance.stopLastSounds();
    }

    public override void hide()
    {
        base.hide();
        GameUI.paused = false;
        // Resumes the music paused in show instead of starting it over.
        AudioPlayer.instance.resumeMusic();
        UnityFacade.instance().hideBanner();
    }

    public void onClick()
    {
        if (null == UIEventTrigger.current)
            return;
        AudioPlayer.instance.playSound(Global.GameSound.sfx_menu_click.ToString());
        switch (UIEventTrigger.current.name)
        {
            case "Main":
                // GameUIMediator handles this by saving data and loading the MainMenu scene.
                Facade.Instance.SendNotification(Notifications.SHOW_SELECT_CAR);
                break;
            case "Restart":
                // Hiding first clears the pause and resumes music before the game restarts.
                hide();
                Game.instance.restart();
                break;
            case "Continue":
                hide();
                break;
        }
    }
} 
