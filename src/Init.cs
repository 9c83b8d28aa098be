/*
 * Handles app-level pausing and saving. Losing focus or being paused calls Stop, which saves
 * GameDataManager, shows the pause blocker over the play panel, disables the pop-up text, pauses
 * audio and clears isRunning. Regaining focus or resuming calls Resume to undo these steps.
 * DoorGenerator checks isRunning before doing any work each frame. Data is also saved on quit and
 * loaded once in Start.
 */
using UnityEngine;

public class Init : MonoBehaviour {
    [SerializeField] GameObject pauseBlocker;
    [SerializeField] AudioSource audioSource;
    [SerializeField] PanelManager panelManager;
    [SerializeField] PopUpText popUpText;
    public bool isRunning = true;

    void Start() {
        pauseBlocker.SetActive(false);

        GameDataManager.Load();
        string playerName = GameDataManager.GetString(GameDataManager.ID.PlayerName);
        if (string.IsNullOrEmpty(playerName)) {
            playerName = "No Name";
        }
    }

    private void Update() {
        if(Input.GetKeyDown(KeyCode.Alpha1)){
            Screenshot();
        }
        
    }

    void OnApplicationFocus(bool hasFocus) {
        if (!hasFocus) {
            Stop();
        } else {
            Resume();
        }
    }

    void OnApplicationPause(bool pauseStatus) {
        if (pauseStatus) {
            Stop();
        } else {
            Resume();
        }
    }

    void OnApplicationQuit() {
        GameDataManager.Save();
    }

    public void Stop() {
        GameDataManager.Save();
        // The blocker covers only the play panel.
        if (panelManager.panelNumber == (int)PanelManager.Name.Play) {
            pauseBlocker.SetActive(true);
        }
        popUpText.enabled = false;
        audioSource.Pause();
        isRunning = false;
    }

    public void Resume() {
        pauseBlocker.SetActive(false);
        popUpText.enabled = true;
        audioSource.Play();
        isRunning = true;
    }

    public void Screenshot(){
        // A new GUID names each capture, so repeated presses of the 1 key don't overwrite earlier
        // shots.
        string fileName = System.Guid.NewGuid().ToString();
        Debug.Log("【SCREENSHOT】" + fileName);
        ScreenCapture.CaptureScreenshot("Assets/Screenshots/" + fileName + ".png");
    }
}
