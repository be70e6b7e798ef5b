/*
 * Runs the character selection scene. It spawns one copy of the players prefab per character in a
 * row along the x axis, slides the camera between them, and labels the single select button by
 * each character's unlock rule. currentCharacter is the shared cursor: Next and Prev move it,
 * CheckUnlockConditionForCharacter refreshes the label and sprite, and a DOTween move glides the
 * camera to the matching slot. Unlock state is kept in PlayerPrefs under IsCharacter{n}Unlocked
 * with value 1, and the chosen index is written to SelectedCharacter before MainMenu is loaded.
 * Pressing select on a locked character tries to meet its condition; for kanji and rate
 * conditions, a second press then selects it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CharacterSelectionManager : MonoBehaviour {

    /// <summary>
    /// Row origin: character i stands at x = camStartingX + i * characterSpacing, so with these
    /// values character 3 is at x = -185. The camera uses the same x and sits 3 units back from the
    /// row in z.
    /// </summary>
    private float camStartingX = -200, camStartingZ = -100, camStartingY = 1;
    private float characterSpacing = 5;
    public CharacterUnlockCondition unlockConditionAsset;
    public GameObject nextButton, prevButton, players;
    public Text unlockButtonText;
    /// <summary>
    /// Overwritten in Awake with the child count of the prefab's charactersParent, so the inspector
    /// value is not used.
    /// </summary>
    public int characterCount;
    public Text totalKanjiText;


    private int currentCharacter;
    private GameObject createdCharacter;
    private GameObject mainCam;
    public Image selectButtonConditionalImage;
    /// <summary>
    /// Button sprites by unlock state: select once usable, check for in-app and rate, death for
    /// kill goals, kanji for a kanji cost, watchAd for ads.
    /// </summary>
    public Sprite check, select, death, watchAd, rateUs, kanji;

    void Awake() {
        // GetInt returns 0 when the key was never saved, so the first character is shown by
        // default.
        currentCharacter = PlayerPrefs.GetInt("SelectedCharacter");
        totalKanjiText.text = GameConstants.Instance.KANJI.ToString();
        CheckUnlockConditionForCharacter(currentCharacter);
        mainCam = Camera.main.gameObject;
        // The count is read from the prefab itself, before any copy has run ActivateCharacter and
        // discarded its other children.
        characterCount = players.GetComponent<CurrentPlayer>().charactersParent.childCount;
        CreateCharacters();
        InitButtons();
        // Starts directly in front of the saved character, with no tween.
        mainCam.transform.position = new Vector3(camStartingX + currentCharacter * characterSpacing, camStartingY, camStartingZ);
    }

    void Update() {

    }

    private void CreateCharacters() {
        for (int i = 0; i < characterCount; i++) {
            // Each copy sits 3 units in front of the camera's z and is turned 180 degrees about y
            // to face it.
            createdCharacter = Instantiate(players, new Vector3(camStartingX + (i * characterSpacing), 0, camStartingZ + 3), Quaternion.identity);
            createdCharacter.transform.eulerAngles = new Vector3(0, 180, 0);
            // The coroutine runs on this manager and keeps only child i of the copy, so copy i
            // shows character i.
            StartCoroutine(createdCharacter.GetComponent<CurrentPlayer>().ActivateCharacter(i));


        }
    }

    public void BackButtonPressed() {
        SoundManager.Instance.PlaySound(Sound.ButtonClick);
        SceneManager.LoadScene("MainMenu");
    }

    public void SelectButtonPressed() {
        SoundManager.Instance.PlaySound(Sound.ButtonClick);
        SelectButtonExecutions(currentCharacter);
    }

    public void NextButtonPressed() {
        SoundManager.Instance.PlaySound(Sound.ButtonClick);
        // Clamped so the index never passes characterCount - 1.
        if (currentCharacter < characterCount - 1) {
            currentCharacter++;
        }
        CheckUnlockConditionForCharacter(currentCharacter);
        mainCam.transform.DOMove(new Vector3(camStartingX + (currentCharacter * characterSpacing), camStartingY, camStartingZ), 0.25f);
        prevButton.SetActive(true);

        // With 6 characters, moving to index 5 gives 6 >= 6, which hides Next.
        if (currentCharacter + 1 >= characterCount) {
            nextButton.SetActive(false);
        }
    }

    public void PrevButtonPressed() {
        SoundManager.Instance.PlaySound(Sound.ButtonClick);
        if (currentCharacter > 0) {
            currentCharacter--;
        }
        CheckUnlockConditionForCharacter(currentCharacter);
        mainCam.transform.DOMove(new Vector3(camStartingX + (currentCharacter * characterSpacing), camStartingY, camStartingZ), 0.25f);
        // Next is always shown again after moving back; Prev is hidden once index 0 is reached.
        nextButton.SetActive(true);

        if (currentCharacter <= 0) {
            prevButton.SetActive(false);
        }
    }

    /// <summary>
    /// Sets both buttons once from the saved index. After that, Next and Prev keep them in step as
    /// the cursor moves.
    /// </summary>
    private void InitButtons() {
        if (currentCharacter <= 0) {
            prevButton.SetActive(false);
        }
        else {
            prevButton.SetActive(true);
        }

        if (currentCharacter + 1 >= characterCount) {
            nextButton.SetActive(false);
        }
        else {
            nextButton.SetActive(true);
        }
    }

    /// <summary>
    /// The parameter shadows the field of the same name. Characters with condition NONE or a stored
    /// unlock flag show Select; otherwise the label depends on the condition kind. The asset list
    /// needs an entry at this index.
    /// </summary>
    private void CheckUnlockConditionForCharacter(int currentCharacter) {

        if (unlockConditionAsset.characterUnlockConditions[currentCharacter].unlockCondition != CharacterUnlockConditions.NONE) {

            if (PlayerPrefs.GetInt("IsCharacter" + currentCharacter + "Unlocked") == 1) {
                unlockButtonText.text = "Select";
                selectButtonConditionalImage.sprite = select;
            }
            else {
                switch (unlockConditionAsset.characterUnlockConditions[currentCharacter].unlockCondition) {
                    case CharacterUnlockConditions.INAPP:
                        unlockButtonText.text = "Unlock for 1$";
                        selectButtonConditionalImage.sprite = check;
                        break;
                    case CharacterUnlockConditions.KANJI:

                        // Only shows the cost; the balance is checked and spent in
                        // SelectButtonExecutions. For example, a cost of 30 shows "30 Kanjis".
                        unlockButtonText.text = unlockConditionAsset.characterUnlockConditions[currentCharacter].totalKanjiCount + " Kanjis";
                        selectButtonConditionalImage.sprite = kanji;
                        break;
                    case CharacterUnlockConditions.RATE:
                        unlockButtonText.text = "Rate Us";
                        selectButtonConditionalImage.sprite = check;
                        break;
                    case CharacterUnlockConditions.TOTALKILL:
                        // Kill goals unlock as soon as the character is viewed with the stat at or
                        // above the target. The stored flag makes later views take the Select
                        // branch.
                        if (GameConstants.Instance.TOTALKILL >= unlockConditionAsset.characterUnlockConditions[currentCharacter].totalKillCount) {
                            PlayerPrefs.SetInt("IsCharacter" + currentCharacter + "Unlocked", 1);
                            unlockButtonText.text = "Select";
                            selectButtonConditionalImage.sprite = select;
                        }
                        else {
                            // For example, 12 kills against a target of 20 reads "Kill 12/20
                            // opponents".
                            unlockButtonText.text = "Kill " + GameConstants.Instance.TOTALKILL + "/" + unlockConditionAsset.characterUnlockConditions[currentCharacter].totalKillCount + " opponents";
                            selectButtonConditionalImage.sprite = death;
                        }
                        break;
                    case CharacterUnlockConditions.TOTALKILLINROUND:
                        if (GameConstants.Instance.TOTALKILLONROUND >= unlockConditionAsset.characterUnlockConditions[currentCharacter].totalKillInRoundCount) {
                            PlayerPrefs.SetInt("IsCharacter" + currentCharacter + "Unlocked", 1);
                            unlockButtonText.text = "Select";
                            selectButtonConditionalImage.sprite = select;
                        }
                        else {
                            unlockButtonText.text = "Kill " + GameConstants.Instance.TOTALKILLONROUND + "/" + unlockConditionAsset.characterUnlockConditions[currentCharacter].totalKillInRoundCount + " opponent on single Round";
                            selectButtonConditionalImage.sprite = death;
                        }
                        break;
                    case CharacterUnlockConditions.WATCHAD:
                        unlockButtonText.text = "Watch Ad";
                        selectButtonConditionalImage.sprite = watchAd;
                        break;


                }
            }
        }
        else {
            unlockButtonText.text = "Select";
            selectButtonConditionalImage.sprite = select;
        }
    }
    /// <summary>
    /// Marks whichever character is current at the moment of the call as unlocked and switches the
    /// button to Select without leaving the scene.
    /// </summary>
    public void VideoCompleted() {
        Debug.Log("Video completed for character " + currentCharacter);
        PlayerPrefs.SetInt("IsCharacter" + currentCharacter + "Unlocked", 1);
        unlockButtonText.text = "Select";
        selectButtonConditionalImage.sprite = select;
    }
    /// <summary>
    /// Unlocked or unconditioned characters are saved as the selection and the menu is loaded.
    /// Locked ones run the action for their condition; for kanji and rate this only unlocks, so
    /// selecting needs another press.
    /// </summary>
    private void SelectButtonExecutions(int currentCharacter) {
        if (unlockConditionAsset.characterUnlockConditions[currentCharacter].unlockCondition != CharacterUnlockConditions.NONE) {
            if (PlayerPrefs.GetInt("IsCharacter" + currentCharacter + "Unlocked") == 1) {
                PlayerPrefs.SetInt("SelectedCharacter", currentCharacter);
                SceneManager.LoadScene("MainMenu");
            }
            else {
                switch (unlockConditionAsset.characterUnlockConditions[currentCharacter].unlockCondition) {
                    case CharacterUnlockConditions.INAPP:
                        Debug.Log("In app Executions");
                        break;
                    case CharacterUnlockConditions.KANJI:


                        Debug.Log("Check Kanji Condition");
                        // For example, with 50 kanji and a cost of 30, 20 remain and the character
                        // is unlocked. The new balance is written through GameConstants and shown
                        // at once.
                        if (GameConstants.Instance.KANJI >= unlockConditionAsset.characterUnlockConditions[currentCharacter].totalKanjiCount) {
                            GameConstants.Instance.KANJI = GameConstants.Instance.KANJI - unlockConditionAsset.characterUnlockConditions[currentCharacter].totalKanjiCount;
                            totalKanjiText.text = GameConstants.Instance.KANJI.ToString();
                            PlayerPrefs.SetInt("IsCharacter" + currentCharacter + "Unlocked", 1);
                            unlockButtonText.text = "Select";
                            selectButtonConditionalImage.sprite = select;
                        }
                        else {
                            // Completing any running tween first snaps the text back to its rest
                            // position, so repeated presses do not stack punch offsets.
                            totalKanjiText.transform.DOComplete();
                            totalKanjiText.transform.DOPunchPosition(new Vector3(0, 50, 0), 0.5f, 10, 0.5f);
                            selectButtonConditionalImage.sprite = kanji;
                        }

                        break;
                    case CharacterUnlockConditions.RATE:
                        Debug.Log("Rate Us");
                        // The character is marked unlocked as soon as the store page is requested.
                        Application.OpenURL("market://details?id=com.lanrotro.samurai.io.sword.master");
                        PlayerPrefs.SetInt("IsCharacter" + currentCharacter + "Unlocked", 1);
                        unlockButtonText.text = "Select";
                        selectButtonConditionalImage.sprite = select;
                        break;
                    case CharacterUnlockConditions.TOTALKILL:
                        Debug.Log("Check Total Kill condition");
                        break;
                    case CharacterUnlockConditions.TOTALKILLINROUND:
                        Debug.Log("Check Total kill on round Condition");
                        break;
                    case CharacterUnlockConditions.WATCHAD:
                        Debug.Log("Watch Ad");
                        // Nothing is unlocked here; VideoCompleted is the method in this class
                        // that records the unlock for the current character.
                        UnityAds.Instance.ShowAd();
                        break;

                }
            }
        }
        else {
            PlayerPrefs.SetInt("SelectedCharacter", currentCharacter);
            SceneManager.LoadScene("MainMenu");
        }
    }
}
