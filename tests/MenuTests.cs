/*
 * Checks the main menu and the character selection screen by typing commands through GameTest's
 * Start and Run, then reading UI texts, found objects, the camera and PlayerPrefs. Each test
 * begins with the prefs file deleted, so prefs set before Start act as data a phone kept, and a
 * second Start relaunches into the menu on whatever the first run saved. A hidden button cannot be
 * found, so GameObject.Find returning null is how these tests see a limit being reached.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void TheEditedNameIsKeptForTheNextStartAndNamesThePlayerInTheRound()
    {
        // The second Start relaunches the menu, so Bob showing here means the typed name outlived
        // the first run.
        Start();
        Run("type NameField Bob");
        Start();
        Assert.Equal("Bob", Find<InputField>("NameField").text);
        Assert.Contains("Name: Bob", Run("click PlayButton", "wait 1", "show"));
    }

    [Fact]
    public void RoundTimeStepsByQuartersBetweenHalfAMinuteAndTwo()
    {
        Start();
        // One step down gives 0:45 and a second gives 0:30, so the round starts at 1:00 and each
        // step is 15 seconds.
        Run("click DecRoundTimeButton");
        Assert.Equal("0:45", TextOf("RoundTime"));
        Run("click DecRoundTimeButton");
        Assert.Equal("0:30", TextOf("RoundTime"));
        // At the 0:30 floor the decrease button is hidden, and clicking it only prints that no
        // such button exists.
        Assert.Contains("No button DecRoundTimeButton", Run("click DecRoundTimeButton"));
        Run("click IncRoundTimeButton");
        Assert.NotNull(GameObject.Find("DecRoundTimeButton"));
        // From 0:45, four more 15-second steps reach 1:45, and one further step reaches the 2:00
        // ceiling, where the increase button hides.
        Run("click IncRoundTimeButton", "click IncRoundTimeButton", "click IncRoundTimeButton", "click IncRoundTimeButton");
        Assert.Equal("1:45", TextOf("RoundTime"));
        Run("click IncRoundTimeButton");
        Assert.Equal("2:00", TextOf("RoundTime"));
        Assert.Null(GameObject.Find("IncRoundTimeButton"));
        // The chosen length survives a relaunch, and the round clock begins at it.
        Start();
        Assert.Equal("2:00", TextOf("RoundTime"));
        Run("click PlayButton", "wait 3.5");
        Assert.Equal("2:00", TextOf("RoundCountdown"));
    }

    [Fact]
    public void TheSelectedCharacterStandsInTheMenuAndFightsInTheRound()
    {
        // Character 4 is stored as selected before launch, so the menu shows its model under
        // MenuCharacter, whose animator plays one of the poses named 1 to 6.
        PlayerPrefs.SetInt("SelectedCharacter", 4);
        Start();
        Run("wait 0.1");
        GameObject shown = GameObject.Find("Character4");
        Assert.Equal("MenuCharacter", shown.transform.parent.name);
        Animator animator = shown.transform.parent.GetComponent<Animator>();
        Assert.Contains(Enumerable.Range(1, 6), pose => animator.GetCurrentAnimatorStateInfo(0).IsName(pose.ToString()));
        // Starting the round moves that same model under Player and makes it the current
        // character.
        Run("click PlayButton", "wait 0.5");
        Assert.Equal("Player", GameObject.Find("Character4").transform.parent.name);
        Assert.Equal(4, GameManager.Instance.playerController.currentPlayer);
    }

    [Fact]
    public void TheBackKeyQuits()
    {
        Start();
        Assert.Contains("Application quit", Run("key Escape"));
        Assert.True(Engine.quitRequested);
    }
}

public class SelectionTests : GameTest
{
    /// <summary>
    /// Joins the unlock caption with the select button's sprite name, so one string gives both
    /// condition and icon, e.g. Watch Ad / WatchAd.
    /// </summary>
    string Button()
    {
        return TextOf("UnlockButtonText") + " / " + Find<Image>("SelectButton").sprite.name;
    }

    [Fact]
    public void NextAndPreviousStepThroughTheCharactersMovingTheCameraAndShowingEachCondition()
    {
        Start();
        // Selection opens on character 0, with no previous button and the camera at x = -200.
        Run("click ChangeCharacterButton");
        Assert.Null(GameObject.Find("PrevButton"));
        Assert.Equal(-200, Camera.main.transform.position.x);
        // One entry for each of characters 0 to 6 on fresh prefs, which is why both kill goals
        // count from 0.
        string[] expected = { "Select / Select", "Watch Ad / WatchAd", "Rate Us / Check", "1500 Kanjis / Kanji",
            "Kill 0/25 opponents / Death", "Kill 0/8 opponent on single Round / Death", "Unlock for 1$ / Check" };
        Assert.Equal(expected[0], Button());
        for (int character = 1; character < 7; character++)
        {
            Run("click NextButton");
            Assert.Equal(expected[character], Button());
            Assert.NotNull(GameObject.Find("PrevButton"));
        }
        Assert.Null(GameObject.Find("NextButton"));
        // After 0.3 s the camera sits at -170 on character 6, and at -175 back on character 5,
        // which fits -200 plus 5 per character.
        Run("wait 0.3");
        Assert.Equal(-170, Camera.main.transform.position.x, 3);
        Run("click PrevButton", "wait 0.3");
        Assert.NotNull(GameObject.Find("NextButton"));
        Assert.Equal(-175, Camera.main.transform.position.x, 3);
    }

    /// <summary>
    /// Steps forward from the first character to the given one.
    /// </summary>
    void Open(int character)
    {
        Run("click ChangeCharacterButton");
        for (int i = 0; i < character; i++)
        {
            Run("click NextButton");
        }
    }

    [Fact]
    public void AFreeCharacterIsSavedAndTakesYouBackToTheMenu()
    {
        Start();
        Open(1);
        Run("click PrevButton");
        Assert.Contains("Scene: MainMenu", Run("click SelectButton", "show"));
        Assert.Equal(0, PlayerPrefs.GetInt("SelectedCharacter"));
    }

    [Fact]
    public void KanjiPayForTheCharacterAndTooFewShakeTheCount()
    {
        // With 1000 kanji against a price of 1500, Select shakes the total: its y is off zero
        // after 0.1 s and back at zero by 0.6 s, while count and caption stay unchanged.
        PlayerPrefs.SetInt("Kanji", 1000);
        Start();
        Open(3);
        Transform count = GameObject.Find("TotalKanjiText").transform;
        Run("click SelectButton", "wait 0.1");
        Assert.NotEqual(0, count.localPosition.y);
        Run("wait 0.5");
        Assert.Equal(0, count.localPosition.y);
        Assert.Equal("1000", TextOf("TotalKanjiText"));
        Assert.Equal("1500 Kanjis / Kanji", Button());

        // At 1600 the purchase goes through, leaving 1600 - 1500 = 100; a second click then stores
        // the character without charging again.
        GameConstants.Instance.KANJI = 1600;
        Run("click SelectButton");
        Assert.Equal("100", TextOf("TotalKanjiText"));
        Assert.Equal("Select / Select", Button());
        Run("click SelectButton");
        Assert.Equal(3, PlayerPrefs.GetInt("SelectedCharacter"));
        Assert.Equal(100, GameConstants.Instance.KANJI);
    }

    [Fact]
    public void RatingOpensTheStorePageAndWatchingAnAdUnlocks()
    {
        Start();
        Open(1);
        // Character 1 unlocks through a rewarded ad and character 2 through the store page; each
        // unlock is saved in PlayerPrefs.
        Assert.Contains("Ad shown: rewardedVideo", Run("click SelectButton"));
        Assert.Equal("Select / Select", Button());
        Assert.Equal(1, PlayerPrefs.GetInt("IsCharacter1Unlocked"));
        Assert.Contains("Open URL: market://details?id=", Run("click NextButton", "click SelectButton"));
        Assert.Equal("Select / Select", Button());
        Assert.Equal(1, PlayerPrefs.GetInt("IsCharacter2Unlocked"));
    }

    [Fact]
    public void KillCountsUnlockOnceReachedAndTheInAppCharacterStaysLocked()
    {
        // 25 total kills meets character 4's goal of 25, while 7 in one round is one short of
        // character 5's 8.
        PlayerPrefs.SetInt("TotalKill", 25);
        PlayerPrefs.SetInt("TotalKillOnRound", 7);
        Start();
        // Assigning 3 leaves 7, so this property does not lower the stored count.
        GameConstants.Instance.TOTALKILLONROUND = 3;
        Assert.Equal(7, GameConstants.Instance.TOTALKILLONROUND);
        Open(4);
        Assert.Equal("Select / Select", Button());
        Assert.Equal(1, PlayerPrefs.GetInt("IsCharacter4Unlocked"));
        Run("click NextButton");
        Assert.Equal("Kill 7/8 opponent on single Round / Death", Button());
        // Select on the paid character 6 does not unlock it.
        Run("click NextButton", "click SelectButton");
        Assert.Equal("Unlock for 1$ / Check", Button());
        Assert.Equal(0, PlayerPrefs.GetInt("IsCharacter6Unlocked"));
        Run("click BackButton");
        // Raising the one-round count to 8 meets character 5's goal, which shows once the screen
        // is opened again.
        GameConstants.Instance.TOTALKILLONROUND = 8;
        Open(5);
        Assert.Equal("Select / Select", Button());
    }
}
