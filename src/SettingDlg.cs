/*
 * The settings popup. Sound and Music flip the PlayerData flag and pass the new state to the
 * AudioPlayer, Control switches between the two control modes, and each click rewrites the state
 * labels. Close saves and hides, and showing the popup refreshes the labels from PlayerData.
 */
using UnityEngine;
using IceEngine.Patterns;
using IceEngine.Interfaces;

public class SettingDlg : BasePopupUI
{
    public override void show(System.Action hideEvent = null)
    {
        base.show(hideEvent);
        updateLabels();
    }

    public void onClick()
    {
        if (null == UIEventTrigger.current)
            return;
        AudioPlayer.instance.playSound(Global.MenuSound.sfx_menu_click.ToString());
        switch (UIEventTrigger.current.name)
        {
            case "Sound":
                PlayerData.updateSoundState(!PlayerData.soundOn);
                AudioPlayer.instance.updateSoundState(PlayerData.soundOn);
                updateLabels();
                break;
            case "Music":
                PlayerData.updateMusicState(!PlayerData.musicOn);
                AudioPlayer.instance.updateMusicState(PlayerData.musicOn);
                updateLabels();
                break;
            case "Control":
                // ControlMode has just two values, so each click swaps BUTTON and GYRO.
                PlayerData.updateControlMode(PlayerData.controlMode == Global.ControlMode.BUTTON ? Global.ControlMode.GYRO : Global.ControlMode.BUTTON);
                updateLabels();
                break;
            case "Close":
                // Changes are saved only on Close.
                PlayerData.save();
                hide();
                break;
        }
    }

    private void updateLabels()
    {
        Transform trans = transform;
        trans.Find("Sound/State").GetComponent<UILabel>().text = PlayerData.soundOn ? "On" : "Off";
        trans.Find("Music/State").GetComponent<UILabel>().text = PlayerData.musicOn ? "On" : "Off";
        trans.Find("Control/State").GetComponent<UILabel>().text = PlayerData.controlMode == Global.ControlMode.BUTTON ? "Button" : "Gyro";
    }
} 
