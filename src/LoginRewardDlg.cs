/*
 * Login reward popup with four day slots, each holding a GetBtn and a GotIcon whose visibility
 * show sets from PlayerData.loginDay and hasLoginReward. Claiming a day adds its coins from
 * Global.LOGIN_REWARD_COIN, marks the reward taken and refreshes the coin label. Showing and
 * hiding also toggle the car platform.
 */
using UnityEngine;
using IceEngine.Patterns;
using IceEngine.Interfaces;

public class LoginRewardDlg : BasePopupUI
{
    private const int VALUE_OFFSET = 879216;

    void Awake()
    {
        enabled = false;
    }

    public override void show(System.Action hideEvent = null)
    {
        base.show(hideEvent);
        Facade.Instance.SendNotification(Notifications.UPDATE_CAR_PLATFORM, false);

        Transform trans = transform;
        Transform item = null;

        int index = PlayerData.loginDay + VALUE_OFFSET;
        // When no reward is pending, the index drops by one before it is compared with the slots.
        if(!PlayerData.hasLoginReward)
            index--;

        for (int i = 0; i < 4; i++ )
        {
            item = trans.Find("Day" + (i + 1));
            // Slot numbers run from 1 to 4. A match with a pending reward shows GetBtn, a slot
            // above the index shows neither, and any other slot shows GotIcon.
            if (index == i + 1 && PlayerData.hasLoginReward)
            {
                item.Find("GetBtn").gameObject.SetActive(true);
                item.Find("GotIcon").gameObject.SetActive(false);
            }
            else if (index < i + 1)
            {
                item.Find("GetBtn").gameObject.SetActive(false);
                item.Find("GotIcon").gameObject.SetActive(false);
            }
            else
            {
                item.Find("GetBtn").gameObject.SetActive(false);
                item.Find("GotIcon").gameObject.SetActive(true);
            }
        }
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
            case "Close":
                hide();
                break;
            case "GetBtn":
                hide();
                string name = UIEventTrigger.current.transform.parent.name;
                // The day comes from the last character of the parent's name, so Day3 gives 3;
                // only that one digit is read.
                int day = int.Parse(name.Substring(name.Length - 1));
                if (day == PlayerData.loginDay + VALUE_OFFSET)
                {
                    PlayerData.updateCoin(Global.LOGIN_REWARD_COIN[day - 1] + VALUE_OFFSET);
                    PlayerData.updateLoginReward(true);
                    Facade.Instance.SendNotification(Notifications.UPDATE_SELECT_CAR_COIN_LABEL);
                }
                break;
        }
    }
} 
