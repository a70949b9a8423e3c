/*
 * Mediator for the MainMenu scene. It binds the MenuUI passed in and finds the popups under
 * /PopupUI/Camera/Anchor. It maps notifications onto showing a popup, switching between main menu
 * and car selection, toggling the car platform, refreshing the coin label, or saving data and
 * loading the Game scene. At registration it opens the screen chosen by
 * GameUIMediator.showSelectCar in the previous scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using IceEngine.Patterns;
using IceEngine.Interfaces;

public class MainMenuMediator : Mediator
{
    private MenuUI menuUi;

    private LoginRewardDlg loginRewardDlg;
    private CoinNotEnough coinNotEnough;
    private RateDlg rateDlg;
    private GameOverDlg rewardDlg;
    private SettingDlg setting;
    private CareerDlg careerDlg;

    /// <summary>
    /// Built by MenuUI.Start, after MenuUI.Awake has cached the screens this mediator switches
    /// between.
    /// </summary>
    public MainMenuMediator(MenuUI main)
    {
        menuUi = main;
    }

    public override void OnRegister()
    {
        Transform anchor = GameObject.Find("/PopupUI/Camera/Anchor").transform;

        loginRewardDlg = anchor.Find("LoginRewardDlg").GetComponent<LoginRewardDlg>();
        coinNotEnough = anchor.Find("CoinNotEnough").GetComponent<CoinNotEnough>();
        rateDlg = anchor.Find("RateDlg").GetComponent<RateDlg>();
        setting = anchor.Find("SettingDlg").GetComponent<SettingDlg>();
        careerDlg = anchor.Find("CareerDlg").GetComponent<CareerDlg>();

        // Every popup starts hidden before any screen is chosen below.
        loginRewardDlg.hide();
        coinNotEnough.hide();
        rateDlg.hide();
        setting.hide();
        careerDlg.hide();

        // Returning from a game opens car selection and the rate dialog. A fresh entry opens the
        // main menu and, if a reward is pending, the login reward popup.
        if (GameUIMediator.showSelectCar)
        {
            SendNotification(Notifications.SHOW_SELECT_CAR);
            SendNotification(Notifications.SHOW_RATE_DLG);
        }
        else
        {
            SendNotification(Notifications.SHOW_MAIN_MENU);
            if (PlayerData.hasLoginReward) SendNotification(Notifications.SHOW_LOGIN_REWARD);
        }
    }

    public override IList<int> ListNotificationInterests()
    {
        List<int> interests = new List<int>();
        interests.Add(Notifications.SHOW_CAREER_DLG);
        interests.Add(Notifications.SHOW_COIN_NOT_ENOUGH);
        interests.Add(Notifications.SHOW_LOGIN_REWARD);
        interests.Add(Notifications.SHOW_MAIN_MENU);
        interests.Add(Notifications.SHOW_RATE_DLG);
        interests.Add(Notifications.SHOW_REWARD_DLG);
        interests.Add(Notifications.SHOW_SELECT_CAR);
        interests.Add(Notifications.SHOW_SETTING);
        interests.Add(Notifications.UPDATE_CAR_PLATFORM);
        interests.Add(Notifications.UPDATE_SELECT_CAR_COIN_LABEL);
        interests.Add(Notifications.ENTER_GAME);
        return interests;
    }

    public override void HandleNotification(INotification notification)
    {
        object body = notification.Body;
        int name = notification.Name;
        System.Action action = notification.Action;
        switch (name)
        {
            case Notifications.SHOW_CAREER_DLG:
                {
                    careerDlg.show();
                    break;
                }
            case Notifications.SHOW_COIN_NOT_ENOUGH:
                {
                    coinNotEnough.show();
                    break;
                }
            case Notifications.SHOW_LOGIN_REWARD:
                {
                    loginRewardDlg.show();
                    break;
                }
            case Notifications.SHOW_MAIN_MENU:
                {
                    // showMainMenu hides car selection and turns the car platform off;
                    // showSelectCar does the opposite.
                    menuUi.showMainMenu();
                    break;
                }
            case Notifications.SHOW_RATE_DLG:
                {
                    rateDlg.show();
                    break;
                }
            case Notifications.SHOW_REWARD_DLG:
                {
                    break;
                }
            case Notifications.SHOW_SELECT_CAR:
                {
                    menuUi.showSelectCar();
                    break;
                }
            case Notifications.SHOW_SETTING:
                {
                    setting.show();
                    break;
                }
            case Notifications.UPDATE_CAR_PLATFORM:
                {
                    // The body must be a bool. Popups send false on show and true on hide, so the
                    // platform is hidden while they are open.
                    menuUi.updateCarPlatformState((bool)body);
                    break;
                }
            case Notifications.UPDATE_SELECT_CAR_COIN_LABEL:
                {
                    // Sent after the coin count changes, such as after a login reward claim.
                    menuUi.updateCoinLabel();
                    break;
                }
            case Notifications.ENTER_GAME:
                {
                    // Data is saved and the mediator removed before the scene load, as
                    // GameUIMediator does in the other direction.
                    PlayerData.save();
                    Facade.Instance.RemoveMediator(MediatorName);
                    Application.LoadLevel("Game");
                }
                break;
        }
    }
} 
