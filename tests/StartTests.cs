/*
 * Walks from a fresh start through the main menu, character selection and game scene, reading
 * "show" dumps of the scene name and UI values to check defaults, scene changes, the running round
 * clock and the leaderboard rows.
 */
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartsIntoTheMainMenuAndLoadsEachSceneThroughItsButtons()
    {
        Start();
        string menu = Run("show");
        Assert.Contains("Scene: MainMenu", menu);
        Assert.Contains("InputField NameField: Player", menu);
        Assert.Contains("Text RoundTime: 1:00", menu);
        Assert.Contains("Image MuteButton: SoundOn", menu);

        Assert.Contains("Scene: CharacterSelection", Run("click ChangeCharacterButton", "show"));
        Assert.Contains("Scene: MainMenu", Run("click BackButton", "show"));

        string round = Run("click PlayButton", "wait 5", "show");
        Assert.Contains("Scene: GameScene", round);
        Assert.Matches("Text RoundCountdown: 0:5[0-9]", round);
        // Only the five rank labels LB1 to LB5 are checked, by name prefix.
        for (int row = 1; row <= 5; row++)
        {
            Assert.Contains("Text LB" + row + "Rank:", round);
        }
    }
}
