using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using IceEngine.Patterns;
using IceEngine.Interfaces;

public class GameUIMediator : Mediator 
{
    private PauseDlg pause;
    private GameOverDlg gameOver;
    private RateDlg rate;
    private Loading loading;

    public static bool showSelectCar = false;

    public override void OnRegister()
    {
        GameUIMediator.showSelectCar = false;
        Transform anchor = GameObject.Find("/PopupUI/Camera/Anchor").transform;

        pause = anchor.Find("PauseDlg").GetComponent<PauseDlg>();
        gameOver = anchor.Find("GameOverDlg").GetComponent<GameOverDlg>();
        rate = anchor.Find("RateDlg").GetComponent<RateDlg>();
        loading = anchor.Find("Loading").GetComponent<Loading>();

        pause.hide();
        gameOver.hide();
        rate.hide();
        loading.hide();
    }

    public override IList<int> ListNotificationInterests()
    {
        List<int> interests = new List<int>();
        interests.Add(Notifications.GAMEUI_GO_MAINUI);
        interests.Add(Notifications.GAMEUI_SHOW_PAUSE);
        interests.Add(Notifications.GAMEUI_SHOW_GAMEOVER);
        interests.Add(Notifications.GAMEUI_BACK_SELECTUI);
        interests.Add(Notifications.GAMEUI_SHOW_LOADING);
        interests.Add(Notifications.GAMEUI_HIDE_LOADING);

        return interests;
    }

    public override void HandleNotification(INotification notification)
    {
        object body = notification.Body;
        int name = notification.Name;
        System.Action action = notification.Action;
        switch (name)
        {
            case Notifications.GAMEUI_BACK_SELECTUI:
            case Notifications.GAMEUI_GO_MAINUI:
                {
                    showSelectCar = name == Notifications.GAMEUI_GO_MAINUI ? false : true;
                    loading.show();
                    PlayerData.save();
                    Facade.Instance.RemoveMediator(MediatorName);
                    Application.LoadLevel("MainMenu");
                }
                break;
            case Notifications.GAMEUI_SHOW_PAUSE:
                {
                    pause.show();
                    break;
                }
            case Notifications.GAMEUI_SHOW_GAMEOVER:
                {
                    gameOver.show();
                    break;
                }
            case Notifications.GAMEUI_SHOW_LOADING:
                {
                    loading.show();
                    break;
                }
            case Notifications.GAMEUI_HIDE_LOADING:
                {
                    loading.hide();
                    break;
                }
        }
    }
} 
