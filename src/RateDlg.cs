/*
 * Rate popup: Ok closes it and opens the game's store page, while No only closes it.
 */
using UnityEngine;
using IceEngine.Patterns;
using IceEngine.Interfaces;

public class RateDlg : BasePopupUI
{
    public void onClick()
    {
        if (null == UIEventTrigger.current)
            return;
        AudioPlayer.instance.playSound(Global.MenuSound.sfx_menu_click.ToString());
        switch (UIEventTrigger.current.name)
        {
            case "Ok":
                hide();
                // The popup is hidden first, then the store page opens in the platform's handler.
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.racinggame");
                break;
            case "No":
                hide();
                break;
        }
    }
} 
