/*
 * Mediator for the game scene's popups. At registration it hides the pause, game-over, rate and
 * loading dialogs, then shows them on notification. On SHOW_MAIN_MENU or SHOW_SELECT_CAR it saves
 * data, unregisters itself and loads the MainMenu scene. The static showSelectCar flag outlives
 * the scene load and tells MainMenuMediator which screen to open.
 */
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

    /// <summary>
    /// Static so its value survives Application.LoadLevel; true means return straight to car
    /// selection.
    /// </summary>
    public static bool showSelectCar = false;

    public override void OnRegister()
    {
        // Cleared on each registration so a value left from an earlier exit does not carry into
        // this game session.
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
        interests.Add(Notifications.SHOW_MAIN_MENU);
        interests.Add(Notifications.SHOW_PAUSE_DLG);
        interests.Add(Notifications.SHOW_GAMEOVER_DLG);
        interests.Add(Notifications.SHOW_SELECT_CAR);
        interests.Add(Notifications.SHOW_LOADING);
        interests.Add(Notifications.HIDE_LOADING);

        return interests;
    }

    public override void HandleNotification(INotification notification)
    {
        object body = notification.Body;
        int name = notification.Name;
        System.Action action = notification.Action;
        switch (name)
        {
            case Notifications.SHOW_SELECT_CAR:
            case Notifications.SHOW_MAIN_MENU:
                {
                    // Set before the scene load because MainMenuMediator.OnRegister reads it in
                    // the next scene.
                    showSelectCar = name == Notifications.SHOW_MAIN_MENU ? false : true;
                    loading.show();
                    PlayerData.save();
                    // Removed before loading so this mediator, whose dialogs belong to the scene
                    // being unloaded, stops receiving notifications.
                    Facade.Instance.RemoveMediator(MediatorName);
                    Application.LoadLevel("MainMenu");
                }
                break;
            case Notifications.SHOW_PAUSE_DLG:
                {
                    pause.show();
                    break;
                }
            case Notifications.SHOW_GAMEOVER_DLG:
                {
                    gameOver.show();
                    break;
                }
            case Notifications.SHOW_LOADING:
                {
                    loading.show();
                    break;
                }
            case Notifications.HIDE_LOADING:
                {
                    loading.hide();
                    break;
                }
        }
    }
} 
