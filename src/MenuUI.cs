/*
 * Root of the MainMenu scene. Awake loads player data and caches the SelectCar and MainMenu child
 * screens. Start registers MainMenuMediator and starts the menu music. The public methods switch
 * between the two screens on the mediator's behalf.
 */
using UnityEngine;
using IceEngine.Patterns;
using IceEngine.Interfaces;

public class MenuUI : MonoBehaviour
{
    public static bool MODEONE_TWO = true;

    public bool clearData;

    private Transform trans;

    private SelectCar selectCar;
    private MainMenu mainMenu;

    void Awake()
    {
        // Runs before anything else here reads PlayerData, including the mediator's checks in
        // Start.
        PlayerData.init();
        trans = transform;
        selectCar = trans.Find("SelectCar").GetComponent<SelectCar>();
        mainMenu = trans.Find("MainMenu").GetComponent<MainMenu>();

        // Sets 45 frames per second, keeps the screen awake, and stops the app from running when
        // it is not in the foreground.
        Application.targetFrameRate = 45;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.runInBackground = false;
    }

    void Start()
    {
        // Registering in Start, after every Awake has run, ensures the screens are cached before
        // the mediator's OnRegister shows one.
        Facade.Instance.RegisterMediator(new MainMenuMediator(this));
        AudioPlayer.instance.updateMusicState(PlayerData.musicOn);
        AudioPlayer.instance.updateSoundState(PlayerData.soundOn);
        AudioPlayer.instance.playMusic(Global.MenuMusic.BGM_menu.ToString());
        this.enabled = false;
    }

    static void getFreeGoldSuccess(int coin)
    {
        Debug.LogError("get free gold success, coin: " + coin);
        if (coin > 0)
        {
            PlayerData.updateCoin(coin);
            Facade.Instance.SendNotification(Notifications.UPDATE_SELECT_CAR_COIN_LABEL);
        }
    }

    public void showSelectCar()
    {
        mainMenu.hide();
        selectCar.show();
        updateCarPlatformState(true);
    }

    public void showMainMenu()
    {
        selectCar.hide();
        mainMenu.show();
        updateCarPlatformState(false);
    }

    public void updateCarPlatformState(bool state)
    {
        selectCar.updateCarPlatformState(state);
    }

    public void updateCoinLabel()
    {
        selectCar.updateCoinNum();
    }
} 
