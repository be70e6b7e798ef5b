/*
 * Drives the main menu. It restores the saved player name, shows the selected character on the
 * player object, adjusts round length in quarter steps of a 60-second base, toggles mute, and
 * saves name edits to PlayerPrefs. The leaderboard button stays hidden until a polling coroutine
 * sees game services connected. Buttons load the game and character-selection scenes, and Escape
 * quits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour {
    //integer to store character
    public int selectedCharacter;
    public GameObject player;
    public InputField nameField;
    public Text roundtime;
    string playerName;
    public Image muteConditionImage;
    public Sprite soundOfImage, soundOnImage;
    public GameObject incRoundTimeButton, decRoundTimeButton;

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Application.Quit();
        }
    }
    private void Awake() {
        StartCoroutine(IsLeaderboardConnected());

        // Without a saved name the field shows "Player", but nothing is stored until NameChanged
        // runs.
        if (PlayerPrefs.HasKey("PlayerName")) {
            playerName = PlayerPrefs.GetString("PlayerName");
            nameField.text = playerName;
        }
        else {
            nameField.text = "Player";
        }
        ActivateCharacter();
    }
    void Start() {
        SetRoundTimeVars();

        CheckMuteCondition();

    }
    public void MuteButtonPressed() {
        SoundManager.Instance.PlaySound(Sound.ButtonClick);
        SoundManager.Instance.ChangeMuteCondition();
        CheckMuteCondition();
    }
    public void DecreaseRoundTime() {
        SoundManager.Instance.PlaySound(Sound.ButtonClick);
        // Decreasing always leaves room above, so Increase is shown again. The lower limit comes
        // from SetRoundTimeVars hiding Decrease.
        incRoundTimeButton.SetActive(true);
        GameConstants.Instance.ROUNDTIMEMULTIPLIER -= 0.25f;
        SetRoundTimeVars();
    }
    public void IncreaseRoundTime() {
        SoundManager.Instance.PlaySound(Sound.ButtonClick);
        decRoundTimeButton.SetActive(true);
        GameConstants.Instance.ROUNDTIMEMULTIPLIER += 0.25f;
        SetRoundTimeVars();
    }

    string tempPlayerName;
    public void LeaderboardButtonPressed() {
        LeaderBoardManager.Instance.ShowLeaderBoard();
    }
    public void NameChanged() {
        // Saves on every change, so the name survives scene loads without a separate save step.
        tempPlayerName = nameField.text;
        PlayerPrefs.SetString("PlayerName", tempPlayerName);
    }

    public void PlayButtonPressed() {
        SoundManager.Instance.PlaySound(Sound.ButtonClick);
        SceneManager.LoadScene("GameScene");
    }

    public void ChangeCharacterButtonPressed() {
        SoundManager.Instance.PlaySound(Sound.ButtonClick);
        SceneManager.LoadScene("CharacterSelection");
    }

    private void ActivateCharacter() {
        selectedCharacter = PlayerPrefs.GetInt("SelectedCharacter");
        // Started on this manager; the player object keeps only the child at the saved index.
        StartCoroutine(player.GetComponent<CurrentPlayer>().ActivateCharacter(selectedCharacter));
    }
    bool isLeaderboardConnected;
    private IEnumerator IsLeaderboardConnected() {
        leaderboardButton.SetActive(false);
        // Checks once per frame, after rendering, until connected, then shows the button and ends.
        while (!isLeaderboardConnected) {

            yield return new WaitForEndOfFrame();
            if (LeaderBoardManager.Instance.IsGameServicesConnected()) {
                isLeaderboardConnected = true;
                leaderboardButton.SetActive(true);
            }
        }
    }

    public GameObject leaderboardButton;

    private void SetRoundTimeVars() {
        // Length is 60 seconds times the multiplier, cut to whole seconds: 1.25 gives 75, shown as
        // "1:15". Exact float comparison works because multiples of 0.25 are exact in binary, so
        // Decrease hides at 0.5 (30 s) and Increase at 2 (120 s).
        roundtime.text = TimeIndentation((int)(60f * GameConstants.Instance.ROUNDTIMEMULTIPLIER));
        if (GameConstants.Instance.ROUNDTIMEMULTIPLIER == 0.5f) {
            decRoundTimeButton.SetActive(false);
        }
        else if (GameConstants.Instance.ROUNDTIMEMULTIPLIER == 2f) {
            incRoundTimeButton.SetActive(false);
        }
    }
    /// <summary>
    /// From one minute up, formats as minutes:seconds with two-digit seconds, e.g. 65 gives "1:05".
    /// Below 60 it prints "0:" plus the raw number, e.g. 30 gives "0:30".
    /// </summary>
    private string TimeIndentation(int time) {
        if (time >= 60) {
            int remainder = time % 60;
            int minutes = (int)(time / 60f);
            if (remainder < 10) {
                return minutes.ToString() + ":0" + remainder.ToString();
            }
            else {

                return minutes.ToString() + ":" + remainder.ToString();
            }
        }
        else {
            return "0:" + time.ToString();
        }
    }
    /// <summary>
    /// MuteButtonPressed calls this after toggling, so the icon follows SoundManager's current
    /// state: a result of 1 shows soundOfImage.
    /// </summary>
    private void CheckMuteCondition() {
        if (SoundManager.Instance.CheckMuteCondition() == 1) {
            muteConditionImage.sprite = soundOfImage;
        }
        else {
            muteConditionImage.sprite = soundOnImage;
        }
    }
}
