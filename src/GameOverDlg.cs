/*
 * Game-over popup that turns the run's score, distance and high-speed time into coins, saves the
 * high score and coins through PlayerData, and fills seven labels. Showing it pauses the game,
 * shows ads and replaces the music with the game-over sound; hiding it unpauses. Its Continue
 * button asks GameUIMediator to return to the car selection scene.
 */
using UnityEngine;
using IceEngine.Patterns;
using IceEngine.Interfaces;


public class GameOverDlg : BasePopupUI
{
    private UILabel scoreNum;
    private UILabel scoreCoinNum;
    private UILabel distanceNum;
    private UILabel distanceCoinNum;
    private UILabel highSpeedNum;
    private UILabel highSpeedCoinNum;
    private UILabel totalCoinNum;

    private int scoreCoin;
    private int distanceCoin;
    private int highSpeedCoin;
    private int totalCoin;

    public override void show(System.Action hideEvent = null)
    {
        UnityFacade.instance().showBanner(UnityFacade.BannerPos.Middle_Bottom);
        UnityFacade.instance().showInterstitial();
        // Labels are looked up only on the first show and cached for later ones.
        if (null == scoreNum)
        {
            Transform trans = transform;
            scoreNum = trans.Find("Score/ScoreNum").GetComponent<UILabel>();
            scoreCoinNum = trans.Find("Score/MoneyNum").GetComponent<UILabel>();
            distanceNum = trans.Find("Distance/ScoreNum").GetComponent<UILabel>();
            distanceCoinNum = trans.Find("Distance/MoneyNum").GetComponent<UILabel>();
            highSpeedNum = trans.Find("HighSpeed/ScoreNum").GetComponent<UILabel>();
            highSpeedCoinNum = trans.Find("HighSpeed/MoneyNum").GetComponent<UILabel>();
            totalCoinNum = trans.Find("Total/MoneyNum").GetComponent<UILabel>();
        }

        base.show(hideEvent);

        // GameUI.paused stays true until hide runs.
        GameUI.paused = true;
        // Each value is truncated to int before integer division. For example, score 1234.7 gives
        // 12 coins, distance 260.9 gives 5, and high-speed time 3.8 gives 30, for a total of 47.
        scoreCoin = (int)GameUI.score / 100;
        distanceCoin = (int)GameUI.distance / 50;
        highSpeedCoin = (int)GameUI.highSpeedTime * 10;

        totalCoin = scoreCoin + distanceCoin + highSpeedCoin;

        PlayerData.updateHighScore((int)GameUI.score);
        // Every call to show adds totalCoin to the saved coins.
        PlayerData.updateCoin(totalCoin);

        // Stopping any tweens on the labels keeps a running animation from overwriting the text
        // set below.
        Go.killAllTweensWithTarget(scoreNum);
        Go.killAllTweensWithTarget(scoreCoinNum);
        Go.killAllTweensWithTarget(distanceNum);
        Go.killAllTweensWithTarget(distanceCoinNum);
        Go.killAllTweensWithTarget(highSpeedNum);
        Go.killAllTweensWithTarget(highSpeedCoinNum);
        Go.killAllTweensWithTarget(totalCoinNum);

        scoreNum.text = ((int)GameUI.score).ToString();
        scoreCoinNum.text = scoreCoin.ToString();
        distanceNum.text = ((int)GameUI.distance).ToString();
        distanceCoinNum.text = distanceCoin.ToString();
        highSpeedNum.text = ((int)GameUI.highSpeedTime).ToString();
        highSpeedCoinNum.text = highSpeedCoin.ToString();
        totalCoinNum.text = totalCoin.ToString();

        AudioPlayer.instance.pauseMusic();
        AudioPlayer.instance.stopLastSounds();
        AudioPlayer.instance.playSound(Global.GameSound.sfx_over_bgm.ToString());
    }

    public override void hide()
    {
        base.hide();
        GameUI.paused = false;
        AudioPlayer.instance.pauseMusic();
        UnityFacade.instance().hideBanner();
    }

    public void onClick()
    {
        if (null == UIEventTrigger.current)
            return;
        AudioPlayer.instance.playSound(Global.GameSound.sfx_menu_click.ToString());
        switch (UIEventTrigger.current.name)
        {
            case "MoreGame":
                Application.OpenURL(UnityFacade.instance().getMoreUrl());
                break;
            case "Share":
                // Share opens the same more-games link as MoreGame.
                Application.OpenURL(UnityFacade.instance().getMoreUrl());
                break;
            case "Continue":
                // GameUIMediator answers by saving data and loading the MainMenu scene with car
                // selection shown.
                Facade.Instance.SendNotification(Notifications.SHOW_SELECT_CAR);
                break;
        }
    }
} 
