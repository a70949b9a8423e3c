/*
 * Handles clicks on the car selection screen. Start sends ENTER_GAME, the mode buttons set a
 * static game mode, and Car, Color or Decal buttons select the item numbered by the name's last
 * digit, or buy it first. Buying takes the price from PlayerData's salted coin count, unlocks,
 * selects, saves and asks for the coin label to refresh; too few coins sends SHOW_COIN_NOT_ENOUGH
 * instead. The static fields carry the chosen mode and any pending colour or decal change for
 * other scripts.
 */
using UnityEngine;
using IceEngine.Patterns;
using IceEngine.Interfaces;

public class SelectCar : BaseUI
{
    /// <summary>
    /// Set to true by showColor together with curCarColor; this class never sets it back to false.
    /// </summary>
    public static bool changingColor = false;
    public static Color curCarColor;
    public static bool changingDecal = false;
    public static int curCarDecal = 0;
    public static Global.GameMode curGameMode = Global.GameMode.OneWay;
    public static int curSceneIdx = 0;

    public override void show(System.Action hideEvent = null)
    {
        base.show(hideEvent);
        updateCoinNum();
    }

    public void updateCarPlatformState(bool state)
    {
        transform.Find("CarPlatform").gameObject.SetActive(state);
    }

    public void updateCoinNum()
    {
        // Coins are stored with SALT added, so a stored SALT + 500 shows as 500.
        transform.Find("Coin/Num").GetComponent<UILabel>().text = (PlayerData.coin - PlayerData.SALT).ToString();
    }

    public void onClick()
    {
        // Clicks are ignored while any popup shows, or when no button triggered the call.
        if (BasePopupUI.hasPopupShow() || null == UIEventTrigger.current)
            return;
        AudioPlayer.instance.playSound(Global.MenuSound.sfx_menu_click.ToString());
        string name = UIEventTrigger.current.name;
        switch (name)
        {
            case "StartBtn":
                Facade.Instance.SendNotification(Notifications.ENTER_GAME);
                break;
            case "OneWay":
                curGameMode = Global.GameMode.OneWay;
                break;
            case "TwoWay":
                curGameMode = Global.GameMode.TwoWay;
                break;
            case "Time":
                curGameMode = Global.GameMode.Time;
                break;
            default:
                // Only the last character is read, so "Color3" gives 3 and "Car8" gives 8, which
                // limits indices to 0–9.
                int n = int.Parse(name.Substring(name.Length - 1));
                // The current car is read before any change, so a colour or decal click applies to
                // the car now selected.
                int car = PlayerData.curCarIdx;
                if (name.StartsWith("Car"))
                {
                    // Choosing a car also reapplies that car's stored colour and decal.
                    choose(PlayerData.carUnlocked[n], Global.CAR_PRICE[n],
                        () => PlayerData.updateCarUnlocked(n, true),
                        () => { PlayerData.updateCurCar(n); showColor(PlayerData.curColorIdx[n]); showDecal(PlayerData.curDecalIdx[n]); });
                }
                else if (name.StartsWith("Color"))
                {
                    choose(PlayerData.colorUnlocked[car, n], Global.COLOR_PRICE[n],
                        () => PlayerData.updateColorUnlocked(car, n, true),
                        () => { PlayerData.updateCurColor(car, n); showColor(n); });
                }
                else if (name.StartsWith("Decal"))
                {
                    choose(PlayerData.decalUnlocked[car, n], Global.DECAL_PRICE[n],
                        () => PlayerData.updateDecalUnlocked(car, n, true),
                        () => { PlayerData.updateCurDecal(car, n); showDecal(n); });
                }
                break;
        }
    }

    // An unlocked item is chosen; a locked one is bought first when the coins reach its price.
    private void choose(bool unlocked, int price, System.Action unlock, System.Action select)
    {
        if (unlocked)
        {
            select();
        }
        else if (PlayerData.coin - PlayerData.SALT >= price)
        {
            // The price is passed as a negative amount. For example, with 600 coins after removing
            // SALT and a price of 500, the check passes and 500 is taken.
            PlayerData.updateCoin(-price);
            unlock();
            select();
            // The save comes after both the unlock and the selection, so one save records both.
            PlayerData.save();
            Facade.Instance.SendNotification(Notifications.UPDATE_SELECT_CAR_COIN_LABEL);
        }
        else
        {
            Facade.Instance.SendNotification(Notifications.SHOW_COIN_NOT_ENOUGH);
        }
    }

    private void showColor(int color)
    {
        curCarColor = Global.COLOR_VALUE[color];
        changingColor = true;
        ChangeColor.resetChangeTime();
    }

    private void showDecal(int decal)
    {
        // Sets curCarDecal together with the changingDecal flag.
        curCarDecal = decal;
        changingDecal = true;
    }
} 
