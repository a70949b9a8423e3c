using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using IceEngine.Patterns;
using IceEngine.Interfaces;

public class MainMenuMediator : Mediator
{
    private MenuUI menuUi;

    private LoginRewardDlg dailyTask;
    private CoinNotEnough coinNotEnough;
    private RateDlg rateDlg;
    private GameOverDlg rewardDlg;
    private SettingDlg setting;
    private CareerDlg careerDlg;

    public MainMenuMediator(MenuUI main)
    {
        menuUi = main;
    }

    public override void OnRegister()
    {
        Transform anchor = GameObject.Find("/PopupUI/Camera/Anchor").transform;

        dailyTask = anchor.Find("LoginRewardDlg").GetComponent<LoginRewardDlg>();
        coinNotEnough = anchor.Find("CoinNotEnough").GetComponent<CoinNotEnough>();
        rateDlg = anchor.Find("RateDlg").GetComponent<RateDlg>();
        setting = anchor.Find("SettingDlg").GetComponent<SettingDlg>();
        careerDlg = anchor.Find("CareerDlg").GetComponent<CareerDlg>();

        dailyTask.hide();
        coinNotEnough.hide();
        rateDlg.hide();
        setting.hide();
        careerDlg.hide();

        if (GameUIMediator.showSelectCar)
        {
            SendNotification(Notifications.GAMEUI_BACK_SELECTUI);
        }
        else
        {
            SendNotification(Notifications.GAMEUI_GO_MAINUI);
        }
    }

    public override IList<int> ListNotificationInterests()
    {
        List<int> interests = new List<int>();
        interests.Add(Notifications.GAMEUI_SHOW_CAREER);
        interests.Add(Notifications.UI_COIN_NOTENOUGH);
        interests.Add(Notifications.GAMEUI_SHOW_LOGINREWARD);
        interests.Add(Notifications.GAMEUI_GO_MAINUI);
        interests.Add(Notifications.GAMEUI_LOADING_END);
        interests.Add(Notifications.GAMEUI_LOADING_START);
        interests.Add(Notifications.GAMEUI_BACK_SELECTUI);
        interests.Add(Notifications.UI_MAINUI_SETTING);
        interests.Add(Notifications.GAMEUI_UPDATE_CARPLATFORM_STATE);
        interests.Add(Notifications.UI_PLAYER_UPDATE_DATA);
        interests.Add(Notifications.GAMEUI_RESTART_GAME);
        return interests;
    }

    public override void HandleNotification(INotification notification)
    {
        object body = notification.Body;
        int name = notification.Name;
        System.Action action = notification.Action;
        switch (name)
        {
            case Notifications.GAMEUI_SHOW_CAREER:
                {
                    careerDlg.show();
                    break;
                }
            case Notifications.UI_COIN_NOTENOUGH:
                {
                    coinNotEnough.show();
                    break;
                }
            case Notifications.GAMEUI_SHOW_LOGINREWARD:
                {
                    dailyTask.show();
                    break;
                }
            case Notifications.GAMEUI_GO_MAINUI:
                {
                    menuUi.showMainMenu();
                    break;
                }
            case Notifications.GAMEUI_LOADING_END:
                {
                    rateDlg.show();
                    break;
                }
            case Notifications.GAMEUI_LOADING_START:
                {
                    break;
                }
            case Notifications.GAMEUI_BACK_SELECTUI:
                {
                    menuUi.showSelectCar();
                    break;
                }
            case Notifications.UI_MAINUI_SETTING:
                {
                    setting.show();
                    break;
                }
            case Notifications.GAMEUI_UPDATE_CARPLATFORM_STATE:
                {
                    menuUi.updateCarPlatformState((bool)body);
                    break;
                }
            case Notifications.UI_PLAYER_UPDATE_DATA:
                {
                    menuUi.updateCoinLabel();
                    break;
                }
            case Notifications.GAMEUI_RESTART_GAME:
                {
                    PlayerData.save();
                    Facade.Instance.RemoveMediator(MediatorName);
                    Application.LoadLevel("Game");
                }
                break;
        }
    }
} 
