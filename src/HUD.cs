/*
 * Runs the in-game HUD. Each show method first sets the shared GameContants.currentGameState to
 * Pause, then a delayed coroutine activates dialogPanel and one dialog while hiding the rest, and
 * gameResumed sets GamePlay again and hides everything. Leaving the level always goes through the
 * Loading scene, and GameContants.currentScene and currentLevel tell it what to open next.
 * LateUpdate binds currentVehicle and parkingCam lazily, and the door, engine and parking methods
 * dereference them, so they need the "Player" object to have been found. The class also handles
 * level-complete rewards, the music and sound icons, and the steering mode choice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class HUD : MonoBehaviour
{

    /// <summary>
    /// Passed to showDialogWithDelay to pick which dialog's show method runs after the delay.
    /// </summary>
    public enum Dialogs
    {
        Objective,
        Paused,
        Failed,
        Complete,
        RateUs,
    }

    public RCC_CarControllerV3 currentVehicle;
    public Dialogs currentDialog;

    public GameObject dialogPanel;

    public GameObject levelCompleteDialog;
    public GameObject levelFailedDialog;
    public GameObject levelPausedDialog;
    public GameObject levelObjectiveDialog;
    public GameObject rateUSDialog;

    public Text objectiveTxt;
    public Text rateUsTxt;

    public GameObject pauseBTN;
    public GameObject startEngineBTN;
    public GameObject doorOpenBTN;
    public GameObject doorCloseBTN;

    public GameObject vehicleControlsPanel;

    public GameObject parkingCam;

    public GameObject musicBTN;
    public GameObject music2BTN;

    public GameObject soundBTn;
    public GameObject sound2BTN;

    public GameObject steeringBTN;
    public GameObject accelerationBTN;
    public GameObject rightLeftBTN;

    public Image parkingSprite;


    public Sprite[] musicOfOnSprites;
    public Sprite[] soundOfOnSprites;


    /// <summary>
    /// The icon refreshes pass false so that they only read the current state without toggling it.
    /// ChangeVehicleControls writes the stored mode back unchanged, and each of these calls also
    /// plays click sound 0.
    /// </summary>
    void Start () {

        SoundManager.Instance.PlayMusic(1);
        ChangeVehicleControls(GameContants.vehicleControls);
        MusicOnOffBTN(false);
        SoundOnOffBTN(false);
    }

    void LateUpdate()
    {

        if (currentVehicle == null)
        {
            // Retries every frame while no object is tagged "Player".
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            if (player == null) return;
            currentVehicle = player.GetComponent<RCC_CarControllerV3>();
            // This replaces any parkingCam set in the Inspector with the camera of the found
            // vehicle.
            parkingCam = currentVehicle.GetComponent<VehicleController>().parkingCamera;
        }
    }

    public void showLevelObjectiveDialogWithDelay(float delay)
    {
        
        // The Pause state is set at once, before the delay runs, so the game is already paused
        // while the dialog is still waiting to appear.
        GameContants.currentGameState = (int)GameContants.GameState.Pause;
        StartCoroutine(showDialogWithDelay(delay, Dialogs.Objective));
    }

    public void showLevelPausedDialogWithDelay(float delay)
    {
        SoundManager.Instance.PlaySound(0);
        GameContants.currentGameState = (int)GameContants.GameState.Pause;
        StartCoroutine(showDialogWithDelay(delay, Dialogs.Paused));
    }

    public void showLevelFailedDialogWithDelay(float delay)
    {
        SoundManager.Instance.PlaySound(1);
        GameContants.currentGameState = (int)GameContants.GameState.Pause;
        StartCoroutine(showDialogWithDelay(delay, Dialogs.Failed));
    }

    public void showLevelCompleteDialogWithDelay(float delay)
    {
        SoundManager.Instance.PlaySound(2);
        GameContants.currentGameState = (int)GameContants.GameState.Pause;
        StartCoroutine(showDialogWithDelay(delay, Dialogs.Complete));
    }

    public void showLevelRateUsDialogWithDelay(float delay)
    {
        GameContants.currentGameState = (int)GameContants.GameState.Pause;
        StartCoroutine(showDialogWithDelay(delay, Dialogs.RateUs));
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so the delay stretches or stalls with Time.timeScale.
    /// </summary>
    IEnumerator showDialogWithDelay(float delay, Dialogs ID)
    {
        yield return new WaitForSeconds(delay);
        // dialogPanel is the shared backdrop, and the show methods only switch the individual
        // dialogs inside it.
        dialogPanel.SetActive(true);

        switch (ID)
        {
            case (Dialogs.Objective):
                showLevelObjectiveDialog();
                break;

            case (Dialogs.Paused):
                showLevelPausedDialog();
                break;

            case (Dialogs.Failed):
                showLevelFailedDialog();
                break;

            case (Dialogs.Complete):
                showLevelCompleteDialog();
                break;

            case (Dialogs.RateUs):
                showLevelRateUsDialog();
                break;
        }
    }

    public void showLevelObjectiveDialog()
    {
        levelFailedDialog.SetActive(false);
        levelCompleteDialog.SetActive(false);
        levelPausedDialog.SetActive(false);
        rateUSDialog.SetActive(false);
        // objectivesText is indexed by currentLevel, so it needs an entry for every level index.
        objectiveTxt.text = GameContants.objectivesText[GameContants.currentLevel];
        levelObjectiveDialog.SetActive(true);
    }

    public void showLevelPausedDialog()
    {
        AdsManager.Instance.showInterstitialAdsInCounter();
        levelFailedDialog.SetActive(false);
        levelCompleteDialog.SetActive(false);
        levelObjectiveDialog.SetActive(false);
        rateUSDialog.SetActive(false);
        levelPausedDialog.SetActive(true);
    }

    public void showLevelFailedDialog()
    {
        AdsManager.Instance.showInterstitialAdsInCounter();

        levelPausedDialog.SetActive(false);
        levelCompleteDialog.SetActive(false);
        levelObjectiveDialog.SetActive(false);
        rateUSDialog.SetActive(false);
        levelFailedDialog.SetActive(true);
    }

    public void showLevelCompleteDialog()
    {
        AdsManager.Instance.showInterstitialAdsInCounter();

        levelPausedDialog.SetActive(false);
        levelFailedDialog.SetActive(false);
        levelObjectiveDialog.SetActive(false);
        rateUSDialog.SetActive(false);

        // The reward is given only for clearing the highest unlocked level below index 9. For
        // example, with currentLevel 3 and UnlockedLevel 3, UnlockedLevel becomes 4, coins go up
        // by 500 and both are saved. Replaying level 2 with UnlockedLevel 4 gives nothing.
        if (GameContants.currentLevel >= GameContants.UnlockedLevel && GameContants.currentLevel < 9)
        {
            GameContants.UnlockedLevel++;
            GameContants.coinsInHand += 500;
            // The PlayerPrefs key is the enum member's name, turned into a string by concatenating
            // it with "".
            PlayerPrefs.SetInt("" + GameContants.PlayPrefNames.COINS_IN_HAND, GameContants.coinsInHand);
            PlayerPrefs.SetInt("" + GameContants.PlayPrefNames.UNLOCK_LEVEL, GameContants.UnlockedLevel);
            PlayerPrefs.Save();
        }

        levelCompleteDialog.SetActive(true);

        // After level index 2, the rate-us dialog is laid over the complete dialog, which stays
        // active.
        if (GameContants.currentLevel == 2)
        {
            showLevelRateUsDialog();
        }
    }

    /// <summary>
    /// Unlike the other show methods, this one hides no other dialog, which is what lets it stack
    /// on top of the complete dialog.
    /// </summary>
    public void showLevelRateUsDialog()
    {
        rateUsTxt.text = GameContants.rateUsText;
        rateUSDialog.SetActive(true);
    }

    /// <summary>
    /// Resuming hides every dialog and the backdrop and returns the state to GamePlay.
    /// </summary>
    public void gameResumed()
    {
        SoundManager.Instance.PlaySound(0);
        GameContants.currentGameState = (int)GameContants.GameState.GamePlay;
        levelPausedDialog.SetActive(false);
        levelFailedDialog.SetActive(false);
        levelObjectiveDialog.SetActive(false);
        rateUSDialog.SetActive(false);
        levelCompleteDialog.SetActive(false);
        dialogPanel.SetActive(false);
    }

    public void gameRestart()
    {
        AdsManager.Instance.showInterstitialAdsInCounter();
        SoundManager.Instance.PlaySound(0);
        // currentScene is left unchanged, so the Loading scene reloads the same scene and the
        // level restarts.
        SceneManager.LoadScene((int)GameContants.Scenes.Loading);
    }

    public void showHomeScreen()
    {
        AdsManager.Instance.showChartBoostInterstitial();
        SoundManager.Instance.PlaySound(0);

        // Loading reads currentScene to choose its target, so it has to be set before the Loading
        // scene is opened.
        GameContants.currentScene = (int)GameContants.Scenes.MainMenu;
        SceneManager.LoadScene((int)GameContants.Scenes.Loading);
    }

    public void showNextLevel()
    {
        SoundManager.Instance.PlaySound(0);
        // Below index 9 the level advances and Loading reopens the same currentScene. After level
        // 9 the game goes to the main menu instead.
        if (GameContants.currentLevel < 9)
        {
            GameContants.currentLevel++;
        }
        else
        {
            GameContants.currentScene = (int)GameContants.Scenes.MainMenu;
        }

        SceneManager.LoadScene((int)GameContants.Scenes.Loading);
    }
    
    /// <summary>
    /// The GameObject parameter shadows the Dialogs field of the same name, so only the passed
    /// object is deactivated.
    /// </summary>
    public void CloseCurrentDialog(GameObject currentDialog)
    {
        SoundManager.Instance.PlaySound(0);
        currentDialog.SetActive(false);
    }
    

    /// <summary>
    /// The click sound plays twice here, once directly and once inside CloseCurrentDialog.
    /// </summary>
    public void RateUs(GameObject currentDialog)
    {
        SoundManager.Instance.PlaySound(0);
        CloseCurrentDialog(currentDialog);
        Application.OpenURL(GameContants.RateUS);
    }

    /// <summary>
    /// fillAmount is the progress ratio: val 1.5 with maxVal 3 gives 0.5. A val of zero or below
    /// hides the sprite instead.
    /// </summary>
    public void FilledParkingSprite(float val,float maxVal)
    {
        if (val > 0)
        {
            parkingSprite.gameObject.SetActive(true);
            parkingSprite.fillAmount = val / maxVal;
        }
        else
        {
            parkingSprite.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Enters parked mode. Making the Rigidbody kinematic freezes the car's physics, the handbrake
    /// is pressed through the RCC_MobileButtons on this object, the doors open, the driving
    /// controls are hidden and the parking camera takes over.
    /// </summary>
    public void showDoorOpenBTN()
    {
        SoundManager.Instance.PlaySound(3);
        parkingSprite.gameObject.SetActive(false);

        currentVehicle.GetComponent<Rigidbody>().isKinematic = true;

        GetComponent<RCC_MobileButtons>().handBrakePressed();
        currentVehicle.GetComponent<VehicleController>().OpenDoors();

        vehicleControlsPanel.SetActive(false);

        parkingCam.SetActive(true);
        
    }

    /// <summary>
    /// Reverses showDoorOpenBTN, and physics is restored only after the handbrake is released and
    /// the controls are shown again.
    /// </summary>
    public void showDoorCloseBTN()
    {
        Debug.Log("Close DOOOOOOOOOR");
        SoundManager.Instance.PlaySound(4);
        GetComponent<RCC_MobileButtons>().handBrakeReleased();
        currentVehicle.GetComponent<VehicleController>().CloseDoors();

        vehicleControlsPanel.SetActive(true);
        parkingCam.SetActive(false);

        currentVehicle.GetComponent<Rigidbody>().isKinematic = false;
        
    }

    public void StartVehicleEngine()
    {
        SoundManager.Instance.PlaySound(0);
        // Enabling the car controller is what lets the vehicle be driven, and the pause button and
        // controls appear only after this.
        currentVehicle.enabled = true;

        pauseBTN.SetActive(true);
        startEngineBTN.SetActive(false);
        vehicleControlsPanel.SetActive(true);
    }

    /// <summary>
    /// With false, this only redraws both music icons from the current state, using index 1 for on
    /// and 0 for off. With true, it toggles the music and uses the index that the toggle returns.
    /// In both cases musicOfOnSprites needs at least two entries.
    /// </summary>
    public void MusicOnOffBTN(bool isToggleRequrired)
    {
        SoundManager.Instance.PlaySound(0);
        // -1 marks that no toggle happened, which sends the code into the branch that reads the
        // state instead.
        int retVal = -1;

        if (isToggleRequrired)
        {
             retVal = SoundManager.Instance.ToggleMusicVolum();
        }


        if (retVal >= 0)
        {
            musicBTN.GetComponent<Image>().sprite = musicOfOnSprites[retVal];
            music2BTN.GetComponent<Image>().sprite = musicOfOnSprites[retVal];
        }
        else
        {
            musicBTN.GetComponent<Image>().sprite = musicOfOnSprites[SoundManager.Instance.isMusicOnOff() ? 1 : 0];
            music2BTN.GetComponent<Image>().sprite = musicOfOnSprites[SoundManager.Instance.isMusicOnOff() ? 1 : 0];
        }
    }

    /// <summary>
    /// Works like MusicOnOffBTN, but for sound effects and soundOfOnSprites.
    /// </summary>
    public void SoundOnOffBTN(bool isToggleRequrired)
    {
        SoundManager.Instance.PlaySound(0);

        int retVal = -1;

        if (isToggleRequrired)
        {
            retVal = SoundManager.Instance.ToggleSoundVolum();
        }

        if (retVal >= 0)
        {
            soundBTn.GetComponent<Image>().sprite = soundOfOnSprites[retVal];
            sound2BTN.GetComponent<Image>().sprite = soundOfOnSprites[retVal];
        }
        else
        {
            soundBTn.GetComponent<Image>().sprite = soundOfOnSprites[SoundManager.Instance.isSoundOnOff() ? 1 : 0];
            sound2BTN.GetComponent<Image>().sprite = soundOfOnSprites[SoundManager.Instance.isSoundOnOff() ? 1 : 0];
        }
    }

    

    /// <summary>
    /// The chosen mode is stored in GameContants.vehicleControls, and its button is made fully
    /// transparent while the other two become opaque. An ID matching no case changes only the
    /// stored value.
    /// </summary>
    public void ChangeVehicleControls(int controlID)
    {
        SoundManager.Instance.PlaySound(0);
        GameContants.vehicleControls = controlID;

        switch (controlID)
        {
            case (int)GameContants.VehicleControls.Steering:
                RCC_Settings.Instance.useSteeringWheelForSteering = true;
                RCC_Settings.instance.useAccelerometerForSteering = false;
                steeringBTN.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                accelerationBTN.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                rightLeftBTN.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                break;

            case (int)GameContants.VehicleControls.Accelerometer:
                RCC_Settings.instance.useAccelerometerForSteering = true;
                RCC_Settings.Instance.useSteeringWheelForSteering = false;
                steeringBTN.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                accelerationBTN.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                rightLeftBTN.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                break;

            case (int)GameContants.VehicleControls.TouchSteer:
                RCC_Settings.instance.useAccelerometerForSteering = false;
                RCC_Settings.Instance.useSteeringWheelForSteering = false;
                steeringBTN.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                accelerationBTN.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                rightLeftBTN.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                break;

        }
    }
}
