/*
 * Runs the game through scene 0 as the example builds it. Launch resets the prefs, picks the level
 * and car, rebuilds the scene and runs one frame for Start. Button presses and then runs one
 * frame, so reactions land before the asserts. The ad counter, prefs, store flag and stopped flag
 * are static, so tests compare against values read first and restore what they change.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

// Jobs 1 to 13, through scene 0 as the example builds it.
public class GameTests
{
    /// <summary>
    /// DeleteAll clears only the prefs in memory; nothing reaches the file unless Save runs.
    /// </summary>
    static GameManager Launch(int level)
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("Current Level", level);
        PlayerPrefs.SetInt("Current Car", 1);
        SceneManager.scenes[0] = Scene0.Build;
        SceneManager.LoadScene(0);
        Engine.Frame();
        return Scene0.Game;
    }

    /// <summary>
    /// Null while no active object has the Player tag, as when settings or the car selector hide
    /// the car.
    /// </summary>
    static LastPlayerScript Car => GameObject.FindGameObjectWithTag("Player")?.GetComponent<LastPlayerScript>();

    /// <summary>
    /// Indices of the roads left active; in these tests level n uses index n - 1.
    /// </summary>
    static int[] ActiveRoads(GameManager game) => Enumerable.Range(0, 16).Where(i => game.levels[i].activeSelf).ToArray();

    static void Button(System.Action press)
    {
        press();
        Engine.Frame();
    }

    [Fact]
    public void LaunchShowsAnAdTheMenuLevelOneAndTheCurrentCar()
    {
        int ads = Advertisement.shown;
        var game = Launch(0);
        Assert.Equal(ads + 1, Advertisement.shown);
        Assert.Equal("mainMenu mainCanvas", Scene0.ShownPanels());
        Assert.Equal(1, PlayerPrefs.GetInt("Current Level"));
        Assert.Equal("1", game.currentLevelText.text);
        Assert.Equal(new[] { 0 }, ActiveRoads(game));
        Assert.Equal("Car 1", Car.gameObject.name);
        Assert.Same(Car.transform, Car.chasis.transform.parent);
    }

    [Fact]
    public void PlayDrivesTheCarAndFillsTheProgress()
    {
        var game = Launch(1);
        Scene0.Wait(1);
        Assert.Equal(0, Car.transform.position.z);
        float progress = game.level.value;
        Button(game.Play);
        Scene0.Wait(1);
        Assert.Equal("mainCanvas menu", Scene0.ShownPanels());
        // Button's frame plus 50 more, at 10 units a second or 0.2 a frame, gives 10.2.
        Assert.Equal(10.2f, Car.transform.position.z, 1);
        Assert.True(game.level.value > progress + 0.2f);
    }

    [Fact]
    public void TapsTurnTheCarRightAndBackOnlyAfterPlay()
    {
        var game = Launch(1);
        Scene0.Tap();
        Scene0.Wait(1);
        Assert.Equal(0, Car.transform.eulerAngles.y);
        Button(game.Play);
        Scene0.Wait(2);
        Scene0.Tap();
        Assert.Equal("Skid", Car.GetComponent<Animator>().state);
        Scene0.Wait(0.5f);
        // At 200 degrees a second a quarter turn takes 0.45 s, inside the half second waited.
        Assert.InRange(Car.transform.eulerAngles.y, 88, 95);
        Assert.InRange(Car.chasis.transform.localEulerAngles.z, 1, 20);
        Assert.InRange(Car.frontLeftWheel.transform.eulerAngles.y, 1, 100);
        Assert.Equal("Move", Car.GetComponent<Animator>().state);
        Scene0.Tap();
        Scene0.Wait(0.5f);
        Assert.True(Car.transform.eulerAngles.y < 1 || Car.transform.eulerAngles.y > 359);
    }

    [Fact]
    public void LeavingTheRoadIsGameOverAndTheCarStopsHalfASecondLater()
    {
        var game = Launch(1);
        Button(game.Play);
        // With no tap, the first road's box ends at z = 27 (28 long plus 4 at each end, centred at
        // z = 9), and 141 frames of 0.2 take the car to about 28.2.
        Scene0.Wait(2.8f);
        Assert.True(Car.gameOver);
        Assert.Equal("gameOverUI mainCanvas menu", Scene0.ShownPanels());
        Assert.Equal(10, Car.speed);
        Scene0.Wait(0.5f);
        Assert.Equal(0, Car.speed);
        // Engine.Call writes script exceptions to standard error, so capturing it shows whether
        // opening settings after game over throws anywhere.
        var standardError = System.Console.Error;
        var errors = new StringWriter();
        System.Console.SetError(errors);
        Button(game.SettingsOpen);
        Scene0.Wait(0.5f);
        System.Console.SetError(standardError);
        Assert.Equal("", errors.ToString());
    }

    static void DriveToTheFinish(GameManager game)
    {
        // The tap at 2 s turns the car onto the last leg, and 1.6 s covers the 15 units to the
        // finish with 0.1 s to spare.
        Button(game.Play);
        Scene0.Wait(2);
        Scene0.Tap();
        Scene0.Wait(1.6f);
    }

    [Fact]
    public void ReachingTheFinishCompletesTheLevelAndContinueLoadsTheNext()
    {
        var game = Launch(1);
        DriveToTheFinish(game);
        Assert.Equal("gameCompleteUI mainCanvas menu explosion", Scene0.ShownPanels());
        Scene0.Wait(0.5f);
        Assert.Equal(0, Car.speed);
        int ads = Advertisement.shown;
        Button(game.Continue);
        Assert.True(game.loading.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("Current Level"));
        Assert.Equal(ads + 2, Advertisement.shown);
        Assert.Equal(new[] { 1 }, ActiveRoads(Scene0.Game));
    }

    [Fact]
    public void ABodyInTheFinishBeforeTheCarMakesItGameOver()
    {
        var game = Launch(1);
        // A box with a kinematic body at the finish's centre overlaps the finish trigger from the
        // first frame, so its enter event comes before the car's.
        var rock = new GameObject("Rock");
        rock.transform.position = GameObject.FindGameObjectWithTag("Finish Point").transform.position;
        rock.AddComponent<BoxCollider>();
        rock.AddComponent<Rigidbody>().isKinematic = true;
        DriveToTheFinish(game);
        Assert.False(Car.gameOver);
        Assert.Equal("gameOverUI mainCanvas menu", Scene0.ShownPanels());
    }

    [Fact]
    public void RetryShowsAnAdAndReloadsTheSameLevel()
    {
        var game = Launch(3);
        Button(game.Play);
        Scene0.Wait(3);
        int ads = Advertisement.shown;
        Button(game.Retry);
        Assert.Equal(ads + 2, Advertisement.shown);
        // Level 3 is index 2, so the same road is reloaded.
        Assert.Equal(new[] { 2 }, ActiveRoads(Scene0.Game));
    }

    [Fact]
    public void SettingsShowAnAdAndRemoveTheCarUntilClose()
    {
        var game = Launch(2);
        int ads = Advertisement.shown;
        Button(game.SettingsOpen);
        Assert.Equal(ads + 1, Advertisement.shown);
        Assert.Equal("settings mainCanvas", Scene0.ShownPanels());
        Assert.Null(Car);
        Button(game.Close);
        Assert.Equal("mainMenu mainCanvas", Scene0.ShownPanels());
        Assert.NotNull(Car);
        Assert.Equal(new[] { 1 }, ActiveRoads(game));
    }

    [Fact]
    public void TheSoundToggleSetsSoundAndMutesTheGameManager()
    {
        var game = Launch(1);
        Button(() => game.soundToggle.isOn = false);
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Assert.True(game.GetComponent<AudioSource>().mute);
        Button(() => game.soundToggle.isOn = true);
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Assert.False(game.GetComponent<AudioSource>().mute);
    }

    [Fact]
    public void TheCarSelectorHidesRoadsAndCarAndShowsTheContainerThreeSecondsLater()
    {
        var game = Launch(1);
        Button(game.CarSelectorOpen);
        Assert.Equal("carSelector", Scene0.ShownPanels());
        Assert.Empty(ActiveRoads(game));
        Assert.Null(Car);
        // The container is off at 2.8 s and on by 3 s, which pins its delay between the two.
        Scene0.Wait(2.8f);
        Assert.False(game.carContainer.activeSelf);
        Scene0.Wait(0.2f);
        Assert.True(game.carContainer.activeSelf);
        Button(game.Close);
        Assert.Equal("mainMenu mainCanvas", Scene0.ShownPanels());
        Assert.NotNull(Car);
    }

    [Fact]
    public void LevelSixteenIsTheLastRoadAndPastItOneOfTheFirstFifteenIsPicked()
    {
        Assert.Equal(new[] { 15 }, ActiveRoads(Launch(16)));
        // Past level 16 the road is random, so only its range is checked.
        var road = Assert.Single(ActiveRoads(Launch(17)));
        Assert.InRange(road, 0, 14);
        Assert.Equal("17", Scene0.Game.currentLevelText.text);
    }

    [Fact]
    public void RemoveAdsStaysUnpaidUntilTheStoreAnswersPaid()
    {
        var game = Launch(1);
        game.buy();
        Assert.NotEqual(1, PlayerPrefs.GetInt("showads"));
        // try/finally puts the static store flag back even if buy throws, so later tests see
        // unpaid purchases.
        try
        {
            Store.paid = true;
            game.buy();
        }
        finally
        {
            Store.paid = false;
        }
        Assert.Equal(1, PlayerPrefs.GetInt("showads"));
        int ads = Advertisement.shown;
        Button(game.Retry);
        // With showads set to 1, Retry shows no ad.
        Assert.Equal(ads, Advertisement.shown);
    }

    [Fact]
    public void QuitStopsAndKeepsThePrefsForTheNextLaunch()
    {
        // A temporary file keeps Save from writing the default prefs file.
        PlayerPrefs.path = Path.GetTempFileName();
        var game = Launch(5);
        game.Quit();
        Assert.True(Engine.stopped);
        // stopped is static and would otherwise stay set for later tests.
        Engine.stopped = false;
        PlayerPrefs.path = PlayerPrefs.path; // the next launch reads the file anew
        Assert.Equal(5, PlayerPrefs.GetInt("Current Level"));
    }
}
