/*
 * Drives the main menu scene: a main panel, a level picker, a vehicle picker with coin purchases
 * and a settings overlay, switched by turning their GameObjects on and off from UI button handlers
 * and the Escape key. Selection state lives in static GameContants fields (current level, current
 * vehicle, coins, unlocks, control mode), so it carries across scene loads, while PlayerPrefs
 * holds what must survive a restart. Start reads those prefs once per session and draws the level
 * card. The level and vehicle handlers step indices with wraparound and redraw sprites and lock
 * overlays. SelectVehicle either buys the shown vehicle or starts gameplay through the Loading
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class MainMenus : MonoBehaviour {
    /// <summary>
    /// levels is the level card: its own Image shows levelSprites, child 0 shows the number sprite
    /// and child 1 is the lock overlay. vehicleLock is turned on when the current vehicle is
    /// locked.
    /// </summary>
    public GameObject mainMenu, levelSelectionMenu, vehicleSelectionMenu, settingMenu,levels,vehicleLock;
    /// <summary>
    /// vehiclesSprites sets how many vehicles the picker cycles through. vehiclesNames,
    /// GameContants.UnlockedVehiclesStatus and GameContants.vehiclePrices are read at the same
    /// index, so each needs at least as many entries. levelSprites and levelNumberSprites are
    /// indexed by level.
    /// </summary>
    public Sprite[] vehiclesSprites, levelSprites,levelNumberSprites;
    public string[] vehiclesNames;
    public Image vehicleImage;
    /// <summary>
    /// coinsRequiredForBuyVehicle sits inside a parent panel that is shown and hidden along with
    /// it.
    /// </summary>
    public Text vehicleName, cointInHandTxt, coinsRequiredForBuyVehicle;
    public GameObject musicBTN, soundBTN, steeringBTN, accelerationBTN,rightLeftBTN;
    public Sprite[] soundOfOnSprites, musicOfOnSprites;
    // Use this for initialization
    void Start () {
        mainMenu.SetActive(true);
        // isPrefInitialized is static, so prefs are read only on the first menu load of a session
        // and later loads keep the in-memory values.
        if (!GameContants.isPrefInitialized)
        {
            GameContants.isPrefInitialized = true;
            GameContants.UnlockedLevel = PlayerPrefs.GetInt("" + GameContants.PlayPrefNames.UNLOCK_LEVEL, 0);
            // The loop starts at 1, so index 0 keeps whatever value GameContants gives it and is
            // never read from prefs. Keys are the UNLOCK_VEHICLE name followed by the index, the
            // same key SelectVehicle writes.
            for(int i= 1; i < GameContants.Total_Vehicles; i++){
                GameContants.UnlockedVehiclesStatus[i] = PlayerPrefs.GetInt("" + GameContants.PlayPrefNames.UNLOCK_VEHICLE+i, 0) != 0;
            }
            Debug.Log("CL:"+GameContants.UnlockedLevel);
            GameContants.coinsInHand = PlayerPrefs.GetInt("" + GameContants.PlayPrefNames.COINS_IN_HAND, GameContants.Default_Coins_In_Hand);
            cointInHandTxt.text = "" + GameContants.coinsInHand;
            PlayerPrefs.Save();
        }
        // Each menu load starts the level picker on the highest unlocked level.
        GameContants.currentLevel = GameContants.UnlockedLevel;
        levels.transform.GetChild(0).GetComponent<Image>().sprite = levelNumberSprites[GameContants.currentLevel];
        levels.GetComponent<Image>().sprite = levelSprites[GameContants.currentLevel];
        SoundManager.Instance.PlayMusic(0);
        // Reapplies the stored control mode so the RCC flags and the button highlight match it.
        ChangeVehicleControls(GameContants.vehicleControls);
        cointInHandTxt.text = ""+GameContants.coinsInHand;
    }

    void Update()
    {
            // Check if Back was pressed this frame                 
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                BackKeyPressed();
            }
    }

    public void PlayGame()
    {
        SoundManager.Instance.PlaySound(0);
        levelSelectionMenu.SetActive(true);
        mainMenu.SetActive(false);
    }

    public void NextLevel() {
        SoundManager.Instance.PlaySound(0);
        // Wraps forward, so from Total_Levels - 1 the next step goes to 0. Locked levels can still
        // be browsed, and showLevel marks them.
        if (GameContants.currentLevel + 1 < GameContants.Total_Levels) { 
            GameContants.currentLevel++;
        }else  {
                GameContants.currentLevel=0;
        }
        showLevel();
    }

    public void PrevLevel()
    {
        SoundManager.Instance.PlaySound(0);
        // Wraps backward from 0 to level 9, so levelSprites and levelNumberSprites need an index
        // 9.
        if (GameContants.currentLevel - 1 < 0) {
            GameContants.currentLevel = 9;
        }else {
                GameContants.currentLevel--;
        }
        showLevel();
    }

    public void SelectLevel() {
        SoundManager.Instance.PlaySound(0);
        // Picking a locked level falls back to the highest unlocked one. For example, current 5
        // with UnlockedLevel 2 starts level 2.
        if (GameContants.currentLevel > GameContants.UnlockedLevel) {
            GameContants.currentLevel = GameContants.UnlockedLevel;
        }
        // The lock is set for the vehicle already selected, because the vehicle panel opens on it
        // without NextVehicle or PreviousVehicle running.
        if (!GameContants.UnlockedVehiclesStatus[GameContants.currentVehicle]) {
            vehicleLock.SetActive(true);
        }
        else {
            vehicleLock.SetActive(false);
        }
        vehicleSelectionMenu.SetActive(true);
        levelSelectionMenu.SetActive(false);
    }

    void showLevel() {
        SoundManager.Instance.PlaySound(0);
        // Hides the lock first, then shows it only for levels above UnlockedLevel.
        levels.transform.GetChild(1).gameObject.SetActive(false);
        if (GameContants.currentLevel > GameContants.UnlockedLevel) {
            levels.transform.GetChild(1).gameObject.SetActive(true);
        }
        levels.transform.GetChild(0).GetComponent<Image>().sprite = levelNumberSprites[GameContants.currentLevel];
        levels.GetComponent<Image>().sprite = levelSprites[GameContants.currentLevel];
    }

    public void SelectVehicle()
    {
        SoundManager.Instance.PlaySound(0);
        // An unlocked vehicle starts the game: currentScene records GamePlay as the target, then
        // the Loading scene is loaded.
        if (GameContants.UnlockedVehiclesStatus[GameContants.currentVehicle])
        {
            GameContants.currentScene = (int)GameContants.Scenes.GamePlay;
            SceneManager.LoadScene((int)GameContants.Scenes.Loading);
        }
        else {
            // Prices are strings with thousands separators, and removing the commas turns "1,500"
            // into 1500. When coins are short nothing is bought and only the coin label below is
            // refreshed.
            int priceOfVehicle = int.Parse(GameContants.vehiclePrices[GameContants.currentVehicle].Replace(",", ""));
            if (priceOfVehicle <= GameContants.coinsInHand)
            {
                GameContants.coinsInHand = GameContants.coinsInHand - priceOfVehicle;
                // The coin total and the unlocked flag are saved together, the flag under the key
                // that Start reads, so the purchase lasts after the app restarts.
                PlayerPrefs.SetInt("" + GameContants.PlayPrefNames.COINS_IN_HAND, GameContants.coinsInHand);
                PlayerPrefs.SetInt("" + GameContants.PlayPrefNames.UNLOCK_VEHICLE + GameContants.currentVehicle, 1);
                PlayerPrefs.Save();
                GameContants.UnlockedVehiclesStatus[GameContants.currentVehicle] = true;
                // After a purchase the price label is set to the remaining coins and is then
                // hidden with its panel.
                coinsRequiredForBuyVehicle.text = GameContants.coinsInHand + "";
                vehicleLock.SetActive(false);
                coinsRequiredForBuyVehicle.transform.parent.gameObject.SetActive(false);
            }
        }
        cointInHandTxt.text = "" + GameContants.coinsInHand;
    }

    public void MoreGames()
    {
        SoundManager.Instance.PlaySound(0);
        Application.OpenURL(GameContants.MoreGames);
    }

    public void RateUs()
    {
        SoundManager.Instance.PlaySound(0);
        Application.OpenURL(GameContants.RateUS);
    }
    public void PrivacyPolicy()
    {
        SoundManager.Instance.PlaySound(0);
        Application.OpenURL(GameContants.PrivacyPolicy);
    }

    public void ExistGame()
    {
        SoundManager.Instance.PlaySound(0);
            // Routes through BackKeyPressed, so from the main panel this quits, but from other
            // panels it steps back one panel as Escape does.
            BackKeyPressed();
    }

    public void BackKeyPressed()
    {
        SoundManager.Instance.PlaySound(0);
        // Settings is an overlay that can be open above another panel, so it is closed first,
        // before the panel under it is checked. The main panel quits, level select returns to main
        // after an interstitial, and vehicle select returns to level select.
        if (settingMenu.activeSelf)
        {
            settingMenu.SetActive(false);
        }
        else if (mainMenu.activeSelf)
        {
            Application.Quit();
        }
        else if (levelSelectionMenu.activeSelf)
        {
            AdsManager.Instance.showChartBoostInterstitial();
            mainMenu.SetActive(true);
            levelSelectionMenu.SetActive(false);
        }
        else if (vehicleSelectionMenu.activeSelf)
        { 
            levelSelectionMenu.SetActive(true);
            vehicleSelectionMenu.SetActive(false);
        }
    }

    public void NextVehicle() {
        SoundManager.Instance.PlaySound(0);
        GameContants.currentVehicle = GameContants.currentVehicle + 1;
        // Wraps on vehiclesSprites.Length. For example, with 4 sprites index 3 goes to 0.
        if (GameContants.currentVehicle >= vehiclesSprites.Length) {
            GameContants.currentVehicle = 0;
        }
        vehicleImage.sprite = vehiclesSprites[GameContants.currentVehicle];
        vehicleName.text = vehiclesNames[GameContants.currentVehicle];
        Debug.Log("CV:"+GameContants.currentVehicle);
        // A locked vehicle shows the lock and the price panel with the parsed price; an unlocked
        // one hides both.
        if (!GameContants.UnlockedVehiclesStatus[GameContants.currentVehicle])
        {
            vehicleLock.SetActive(true);
            coinsRequiredForBuyVehicle.transform.parent.gameObject.SetActive(true);
            coinsRequiredForBuyVehicle.text = int.Parse(GameContants.vehiclePrices[GameContants.currentVehicle].Replace(",", "")) + "";
        }
        else {
            vehicleLock.SetActive(false);
            coinsRequiredForBuyVehicle.transform.parent.gameObject.SetActive(false);
        }
        cointInHandTxt.text = "" + GameContants.coinsInHand;
    }

    public void PreviousVehicle()
    {
        SoundManager.Instance.PlaySound(0);
        GameContants.currentVehicle = GameContants.currentVehicle - 1;
        if (GameContants.currentVehicle < 0) {
            // Mirrors NextVehicle: from 0 it wraps to the last sprite index.
            GameContants.currentVehicle = vehiclesSprites.Length - 1;
        }
        vehicleImage.sprite = vehiclesSprites[GameContants.currentVehicle];
        vehicleName.text = vehiclesNames[GameContants.currentVehicle];
        if (!GameContants.UnlockedVehiclesStatus[GameContants.currentVehicle])
        {
            vehicleLock.SetActive(true);
            coinsRequiredForBuyVehicle.transform.parent.gameObject.SetActive(true);
            coinsRequiredForBuyVehicle.text = int.Parse(GameContants.vehiclePrices[GameContants.currentVehicle].Replace(",", "")) + "";
        }
        else
        {
            vehicleLock.SetActive(false);
            coinsRequiredForBuyVehicle.transform.parent.gameObject.SetActive(false);
        }
        cointInHandTxt.text = "" + GameContants.coinsInHand;
    }

    public void MusicOnOffBTN(bool isToggleRequrired){
        SoundManager.Instance.PlaySound(0);
        // When no toggle is asked for, -1 skips the toggle and the icon is only refreshed from the
        // current state. Sprite index 1 means on and 0 means off, as the toggle returns.
        int musicStatus = (isToggleRequrired)? SoundManager.Instance.ToggleMusicVolum():-1;
        if (musicStatus >= 0)
        {
            musicBTN.GetComponent<Image>().sprite = musicOfOnSprites[musicStatus];
        }
        else {
            musicBTN.GetComponent<Image>().sprite = musicOfOnSprites[(SoundManager.Instance.isMusicOnOff()) ? 1 : 0];
        }
    }

    public void SoundOnOffBTN(bool isToggleRequrired)
    {
        SoundManager.Instance.PlaySound(0);
        // Same -1 scheme as MusicOnOffBTN, using the sound toggle and the sound icons.
        int soundStatus = (isToggleRequrired) ? SoundManager.Instance.ToggleSoundVolum() : -1;
        if (soundStatus >= 0)
        {
            soundBTN.GetComponent<Image>().sprite = soundOfOnSprites[soundStatus];
        }
        else
        {
            soundBTN.GetComponent<Image>().sprite = soundOfOnSprites[(SoundManager.Instance.isSoundOnOff()) ? 1 : 0];
        }
    }

    public void ChangeVehicleControls(int controlID) {
        SoundManager.Instance.PlaySound(0);
        // The mode is stored even when controlID matches no case, and then the RCC flags and
        // button colours stay as they were.
        GameContants.vehicleControls = controlID;
        switch (controlID) {
            // The chosen mode's button is made fully transparent (alpha 0) and the other two
            // opaque, which marks the selection.
            case (int)GameContants.VehicleControls.Steering:
                RCC_Settings.Instance.useSteeringWheelForSteering = true;
                RCC_Settings.instance.useAccelerometerForSteering = false;
                steeringBTN.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                accelerationBTN.GetComponent<Image>().color = new Color(1, 1, 1, 1); 
                rightLeftBTN.GetComponent<Image>().color = new Color(1, 1, 1, 1); 
                return;
            case (int)GameContants.VehicleControls.Accelerometer:
                RCC_Settings.instance.useAccelerometerForSteering = true;
                RCC_Settings.Instance.useSteeringWheelForSteering = false;
                steeringBTN.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                accelerationBTN.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                rightLeftBTN.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            return;
                
            // Touch steering is the mode in which both RCC steering flags are off.
            case (int)GameContants.VehicleControls.TouchSteer:
                RCC_Settings.instance.useAccelerometerForSteering = false;
                RCC_Settings.Instance.useSteeringWheelForSteering = false;
                steeringBTN.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                accelerationBTN.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                rightLeftBTN.GetComponent<Image>().color = new Color(1, 1, 1, 0); 
                return;
        }
    }

    public void showSettingMenu() {
        SoundManager.Instance.PlaySound(0);
        // Settings opens over the current panel, which stays active under it.
        settingMenu.SetActive(true);
    }

    public void closeSettingMenu()
    {
        SoundManager.Instance.PlaySound(0);
        settingMenu.SetActive(false);
    }
}
