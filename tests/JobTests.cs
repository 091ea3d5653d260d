/*
 * Drives the game's jobs end to end through the example's command interpreter and scene 0. Each
 * test clears stored settings, removes any leftover BGSounds object and loads the scene afresh. It
 * then issues taps, drags, key presses, clicks and waits as text commands and checks the resulting
 * object tree, component states and PlayerPrefs. Parallel runs are turned off because the engine's
 * object list, clock, input and stored settings are static and shared. Hidden objects are found
 * through their sprite names, which carry screen coordinates, and game state is read from the
 * Controller on the active GameScreen.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of the game, through scene 0 as the example builds it and its commands.
/// </summary>
public class JobTests
{
    public JobTests()
    {
        // Without this, unlocks, scores and the sound setting from an earlier test would carry
        // over, because PlayerPrefs keeps its values in a static dictionary.
        PlayerPrefs.DeleteAll();
        // In the first test there is no such object: Find gives null, and Destroy does nothing for
        // null. In later tests the earlier BGSounds would otherwise live on, just as it survives
        // scene loads in the music test.
        Object.Destroy(GameObject.Find("BGSounds"));
        // The load at the end of Start's frame destroys every other unkept root object left by an
        // earlier test.
        Commands.Start();
    }

    static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Commands.Run(line);
        }
    }

    static T Find<T>(string path) => GameObject.Find(path).GetComponent<T>();

    static string State(GameObject gameObject) => string.Join("; ", gameObject.GetComponents<Component>());

    /// <summary>
    /// Index 0 throws unless the GameScreen and its Controller are active.
    /// </summary>
    static Controller Game => Object.FindObjectsOfType<Controller>()[0];

    /// <summary>
    /// A target counts as listed while its slot is active and its image is shown; a found target
    /// fails at least one of the two.
    /// </summary>
    static bool Listed(int i) => Game.UIobj[i].activeSelf && Game.UIobj[i].GetComponent<Image>().enabled;

    /// <summary>
    /// Play, then the level's button, then the count-down.
    /// </summary>
    static void PlayLevel(int level)
    {
        // The second wait covers the level's load, which the choose-level test places between 0.4
        // and 0.6 seconds, and then the three-second count-down.
        Run("click Home.GoTo_LevelSelect", "wait 1", "click Home.GoTo_SelectedLevel " + level, "wait 4");
    }

    /// <summary>
    /// The screen point of hidden object i that its sprite's name gives.
    /// </summary>
    static Vector3 Point(int i)
    {
        // A sprite named 200x600 gives x 200 and, with rows counted from the top of the 768-pixel
        // screen, y 168; the placement test compares the objects against this same point.
        string[] xy = Game.obj[i].GetComponent<SpriteRenderer>().sprite.name.Split('x');
        return new Vector3(int.Parse(xy[0]), 768 - int.Parse(xy[1]), 9);
    }

    static void TapObject(int i) => Run($"tap {Point(i).x} {Point(i).y}");

    static void FindAll()
    {
        for (int i = 0; i < 10; i++)
        {
            TapObject(i);
        }
    }

    [Fact]
    public void Start_StoresDefaultsPlaysMusicAndAnimatesTitle()
    {
        // Four seconds is 120 frames: enough for the defaults to be stored and the music to start,
        // but before the titles play.
        Run("wait 4");
        Assert.Equal("yes", PlayerPrefs.GetString("LevelLock1"));
        Assert.Equal(5, PlayerPrefs.GetInt("Hint"));
        Assert.Equal("On", PlayerPrefs.GetString("Sound"));
        Assert.NotNull(GameObject.Find("SoundOn"));
        Assert.Null(GameObject.Find("SoundOff"));
        Assert.Contains("playing", State(GameObject.Find("BGSounds")));
        Assert.Contains("not played", State(GameObject.Find("Title1")));
        Run("wait 3");
        Assert.All(Enumerable.Range(1, 5), i => Assert.Contains("played gameText1", State(GameObject.Find("Title" + i))));
    }

    [Fact]
    public void SoundSetting_StoresMutesAndSurvivesReload()
    {
        Run("click Home.SoundOnButton", "wait 0.1");
        Assert.Equal("Off", PlayerPrefs.GetString("Sound"));
        Assert.NotNull(GameObject.Find("SoundOff"));
        Assert.Null(GameObject.Find("SoundOn"));
        Assert.True(Find<AudioSource>("BGSounds").mute);
        Assert.True(Find<AudioSource>("ClickSounds").mute);
        // HomeButton reloads scene 0, and the setting is read back from PlayerPrefs, so the off
        // state and the muting both hold.
        Run("click Home.HomeButton", "wait 0.1");
        Assert.NotNull(GameObject.Find("SoundOff"));
        Assert.True(Find<AudioSource>("ClickSounds").mute);
    }

    [Fact]
    public void Music_OneBGSoundsStaysPlayingAcrossReloads()
    {
        BGSound first = Find<BGSound>("BGSounds");
        Run("click Home.HomeButton", "wait 0.1");
        // After the reload exactly one BGSound is active, and it is the original one, still
        // playing.
        Assert.Same(first, Assert.Single(Object.FindObjectsOfType<BGSound>()));
        Assert.Contains("playing", State(first.gameObject));
    }

    [Fact]
    public void LevelGrid_ShowsLocksAndStarsRowByRow()
    {
        // Level 13 is unlocked with two stars; in the grid it is row 2, button 3, and level 14
        // beside it stays locked.
        PlayerPrefs.SetString("LevelLock13", "yes");
        PlayerPrefs.SetInt("LevelStar13", 2);
        // At 0.4 seconds the level grid is not shown yet, and by 0.6 seconds the home screen has
        // gone.
        Run("click Home.GoTo_LevelSelect", "wait 0.4");
        Assert.Null(GameObject.Find("LevelSelect"));
        Run("wait 0.2");
        Assert.Null(GameObject.Find("HomeScreen"));
        Assert.False(Find<Image>("Container/2/3/lock").enabled);
        Assert.True(Find<Image>("Container/2/4/lock").enabled);
        Assert.Equal("star", Find<Image>("Container/2/3/star2").sprite.name);
        Assert.Null(Find<Image>("Container/2/3/star3").sprite);
        Run("wait 6"); // the title animation has stopped, or it would find no HomeScreen

    }

    [Fact]
    public void ChooseLevel_LockedOnlyClicksUnlockedOpensGame()
    {
        // Level 2 is locked: the click sound plays, but no game opens and no level is stored.
        Run("click Home.GoTo_LevelSelect", "wait 1", "click Home.GoTo_SelectedLevel 2", "wait 1");
        Assert.Contains("playing", State(GameObject.Find("ClickSounds")));
        Assert.Null(GameObject.Find("GameScreen"));
        Assert.Equal(0, PlayerPrefs.GetInt("Level"));
        // The defaults unlock level 1; the game screen replaces the home screen between 0.4 and
        // 0.6 seconds after the click.
        Run("click Home.GoTo_SelectedLevel 1", "wait 0.4");
        Assert.Null(GameObject.Find("GameScreen"));
        Run("wait 0.2");
        Assert.NotNull(GameObject.Find("GameScreen"));
        Assert.Null(GameObject.Find("HomeMain"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));
    }

    [Fact]
    public void Leave_EscapeOpensExitScreenAndYesQuits()
    {
        Run("key Escape");
        Assert.NotNull(GameObject.Find("ExitScreen"));
        Run("click Home.yesButtonExit");
        Assert.True(Application.quitting);
    }

    [Fact]
    public void StorePages_OpenTheirAddresses()
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        // Application.OpenURL writes "open" and the address to the console, so the captured lines
        // show each page that was opened.
        Console.SetOut(output);
        Run("click Home.RateButton", "click Home.MoreButton", "click Home.Game1", "click Home.Game2");
        Console.SetOut(console);
        string[] opened = output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(4, opened.Distinct().Count(l => l.StartsWith("open https://play.google.com/store/apps/") && l.Contains("id=")));
    }

    [Fact]
    public void PlayLevel_LoadsPlacesCountsDownAndRunsTheClock()
    {
        // One second after choosing, the level is loaded and the count-down still shows 3.
        Run("click Home.GoTo_LevelSelect", "wait 1", "click Home.GoTo_SelectedLevel 1", "wait 1");
        Assert.Equal("level1", Game.mainBG.sprite.name);
        Assert.Equal("LEVEL : 1", Find<Text>("LevelNo").text);
        Assert.Equal("3", Find<Text>("CountDown/Count").text);
        Assert.Equal("03 : 00", Find<Text>("Clock/Text").text);
        for (int i = 0; i < 10; i++)
        {
            // Each object sits at the world point of its sprite-named screen point, and only the
            // first five targets have their slots shown.
            Assert.Equal(Camera.main.ScreenToWorldPoint(Point(i)), Game.obj[i].transform.position);
            Assert.Equal(i < 5, Game.UIobj[i].activeSelf);
        }
        // The count-down ends with the clock at 02 : 59; fifteen more seconds bring it to 02 : 44.
        Run("wait 3");
        Assert.Null(GameObject.Find("CountDown"));
        Assert.Equal("02 : 59", Find<Text>("Clock/Text").text);
        Run("wait 15");
        Assert.Equal("02 : 44", Find<Text>("Clock/Text").text);
        Assert.InRange(Find<Image>("HintTimer").fillAmount, 0.45f, 0.55f);
    }

    [Fact]
    public void FindObject_HidesItAndBringsTheNextTarget()
    {
        PlayLevel(1);
        // A correct tap hides the slot, plays ObjClick and the hit sound, and moves the sixth
        // target into the freed slot's place.
        TapObject(0);
        Assert.False(Listed(0));
        Assert.Contains("played ObjClick", State(Game.obj[0]));
        Assert.Contains("playing", State(GameObject.Find("ObjectHitSounds")));
        Assert.True(Listed(5));
        Assert.Equal(Game.UIobj[0].transform.position, Game.UIobj[5].transform.position);
        // A second tap on the found object, which stays visible for about a second, does not count
        // again, so the seventh target is not listed.
        TapObject(0);
        Assert.False(Listed(6));
        Assert.True(Game.obj[0].activeSelf);
        Run("wait 1");
        Assert.False(Game.obj[0].activeSelf);
    }

    [Fact]
    public void FindObject_DragAndPressInTheBarAreNoTaps()
    {
        PlayLevel(1);
        // The scene follows the finger, so this vertical drag ends on the object it began on.
        Run("drag 300 468 300 568");
        // Object 2 is still listed, so the drag was not taken as a tap.
        Assert.True(Listed(2));
        // Snapped to the top, the camera puts the object 200x600 under the bar.
        Run("drag 512 500 512 100", "tap 200 53");
        // This upper limit matches the lower limit of -1.495 in the camera drag test.
        Assert.Equal(1.495f, Camera.main.transform.position.y);
        Assert.True(Listed(1));
    }

    [Fact]
    public void WrongTaps_FiveInARowBlackTheScreenAndCostTime()
    {
        PlayLevel(1);
        // Objects 5 to 9 are not targets yet, so these are five wrong taps in a row.
        for (int i = 5; i < 10; i++)
        {
            TapObject(i);
        }
        Assert.NotNull(GameObject.Find("BlackScreen"));
        Run("wait 2.1");
        Assert.Null(GameObject.Find("BlackScreen"));
        // The clock reads several seconds less than the two-odd seconds of elapsed play would
        // leave it.
        Assert.Equal("02 : 52", Find<Text>("Clock/Text").text);
    }

    [Fact]
    public void LevelComplete_ShowsScoreUnlocksNextAndStoresStars()
    {
        PlayLevel(1);
        FindAll();
        // With 120.4 seconds left, the time taken is 59.6 seconds, which is shown cut down to 00 :
        // 59.
        Game.timer = 120.4f;
        Run("wait 1");
        Assert.Equal("TIMER : 00 : 59", Find<Text>("box/Timer").text);
        Assert.Equal("SCORE : 1200", Find<Text>("box/Score").text);
        Assert.Equal("BEST : 1200", Find<Text>("box/BestScore").text);
        Assert.Equal("LEVEL 1 COMPLETED!", Find<Text>("box/LevelNo").text);
        Assert.Equal("yes", PlayerPrefs.GetString("LevelLock2"));
        Run("wait 2.5");
        Assert.Equal(2, PlayerPrefs.GetInt("LevelStar1"));
        // Two stars were earned, so the first two star images are animated and carry a sprite, and
        // the third is not.
        Assert.Equal(new[] { true, true, false }, Game.Star.Select(s => s.GetComponent<Animator>().enabled && s.GetComponent<Image>().sprite));
    }

    /// <summary>
    /// The star limits lie at 150 and 120 seconds left; each pair sits either on a limit or just
    /// below it.
    /// </summary>
    [Theory]
    [InlineData(150f, 3)]
    [InlineData(149.9f, 2)]
    [InlineData(120f, 2)]
    [InlineData(119.9f, 1)]
    public void LevelComplete_StarsAtTheirBounds(float timeLeft, int stars)
    {
        PlayLevel(1);
        FindAll();
        Game.timer = timeLeft;
        Run("wait 3.5");
        Assert.Equal(stars, PlayerPrefs.GetInt("LevelStar1"));
    }

    [Fact]
    public void GameOver_ScoresTenAnObjectWhenTheClockPassesZero()
    {
        PlayLevel(1);
        TapObject(0);
        TapObject(1);
        // The two found targets are worth 20 points. PlayLevel leaves the clock near 02 : 59, so
        // 176 seconds leave it short of zero and four more take it past.
        Run("wait 176");
        Assert.Null(GameObject.Find("GameOverScreen"));
        Run("wait 4");
        Assert.Contains("playing", State(GameObject.Find("GameOverSounds")));
        Assert.Equal("TIMER : 03 : 00", Find<Text>("box/Timer").text);
        Assert.Equal("SCORE : 20", Find<Text>("box/Score").text);
        Assert.Equal(20, PlayerPrefs.GetInt("BestScore1"));
    }

    [Fact]
    public void GameOver_WorseRoundKeepsTheBestScore()
    {
        PlayLevel(1);
        FindAll();
        // The finished round sets a best score above 1700; the replay then finds nothing before
        // the clock runs out, so it scores 0 and the stored best is shown.
        Run("wait 1", "click Controller.ReplayButton", "wait 185");
        Assert.Equal("SCORE : 0", Find<Text>("box/Score").text);
        Assert.Equal("BEST : " + PlayerPrefs.GetInt("BestScore1"), Find<Text>("box/BestScore").text);
        Assert.True(PlayerPrefs.GetInt("BestScore1") > 1700);
    }

    [Fact]
    public void Pause_StopsClockHintAndTapsUntilResumed()
    {
        PlayLevel(1);
        Run("click Controller.PauseButton");
        // Taken while paused: two seconds later the clock and the hint bar must be unchanged, and
        // a tap is ignored.
        float timer = Game.timer, hint = Find<Image>("HintTimer").fillAmount;
        Run("wait 2");
        TapObject(0);
        Assert.NotNull(GameObject.Find("PauseScreen"));
        Assert.True(Listed(0));
        Assert.Equal(timer, Game.timer);
        Assert.Equal(hint, Find<Image>("HintTimer").fillAmount);
        Run("click Controller.ResumeButton", "wait 1");
        // After resuming, the clock runs again, losing about a second in one second of waiting.
        Assert.True(Game.timer < timer - 0.9f);
        TapObject(0);
        Assert.False(Listed(0));
    }

    [Fact]
    public void Hint_PlaysFirstObjectInPlayAndRefillsTheBar()
    {
        PlayLevel(1);
        // With object 0 found, the hint must point at object 1, the first target still in play,
        // and leave object 2 alone.
        TapObject(0);
        Run("wait 31");
        // After 31 seconds the hint bar is hidden; using the hint shows it again, full.
        Assert.False(Find<Image>("HintTimer").enabled);
        Run("click Controller.HintButton");
        Assert.Contains("played default", State(Game.obj[1]));
        Assert.Contains("not played", State(Game.obj[2]));
        Assert.True(Find<Image>("HintTimer").enabled);
        Assert.True(Find<Image>("HintTimer").fillAmount > 0.99f);
    }

    [Fact]
    public void HomeReplayNext_ReloadSceneZero()
    {
        PlayLevel(1);
        // Each of Next, Replay and Home reloads scene 0: Next moves to level 2, Replay stays on
        // level 2, and Home returns to the home screen.
        Run("click Controller.NextButton", "wait 0.1");
        Assert.Equal("LEVEL : 2", Find<Text>("LevelNo").text);
        Run("click Controller.ReplayButton", "wait 0.1");
        Assert.Equal("LEVEL : 2", Find<Text>("LevelNo").text);
        Run("click Controller.HomeButton", "wait 0.1");
        Assert.NotNull(GameObject.Find("HomeScreen"));
        Assert.Null(GameObject.Find("GameScreen"));
    }

    [Fact]
    public void Next_StaysOnTheLastLevel()
    {
        PlayerPrefs.SetString("LevelLock100", "yes");
        PlayLevel(100);
        Run("click Controller.NextButton", "wait 0.1");
        Assert.Equal("LEVEL : 100", Find<Text>("LevelNo").text);
    }

    [Fact]
    public void CameraDrag_MovesVerticallyAndSnapsBack()
    {
        // The screen is 768 pixels high over 10 world units (orthographic size 5), so one unit is
        // 76.8 pixels. The 100-pixel upward part of this drag moves the camera down 100 / 76.8,
        // about 1.302 units, and the sideways part is ignored.
        Run("drag 512 300 600 400");
        Assert.Equal(0, Camera.main.transform.position.x);
        Assert.Equal(-100 / 76.8f, Camera.main.transform.position.y, 4);
        // A 300-pixel drag would move the camera 3.906 units, but it stops at -1.495.
        Run("drag 512 300 512 600");
        Assert.Equal(-1.495f, Camera.main.transform.position.y);
    }

    [Fact]
    public void Orbit_CirclesTheCameraAndRestoresItsSettings()
    {
        MoveAround orbit = Find<MoveAround>("Cloud");
        // The cloud starts at x 3, which serves as the orbit's horizontal half-width.
        float width = orbit.transform.position.x, speed = orbit.speed;
        Run("wait 2");
        Vector3 p = orbit.transform.position;
        // After two seconds the cloud lies on the ellipse around the origin with half-widths 3 and
        // 1.
        Assert.Equal(1, Math.Pow(p.x / width, 2) + Math.Pow(p.y / orbit.height, 2), 4);
        orbit.speed = 3;
        PlayLevel(1);
        // Starting a level sets the orbit's speed back to its starting value.
        Assert.Equal(speed, orbit.speed);
    }

    [Fact]
    public void FitBackground_ScalesToTheViewAndHoldsTheObjects()
    {
        PlayLevel(1);
        Transform background = GameObject.Find("mainBG").transform;
        // The view is 2 × 5 × 1024 / 768, about 13.33 units wide, and the background is scaled
        // evenly so that its sprite spans that width.
        float scale = Camera.main.orthographicSize * 2 * 1024 / 768 / Game.mainBG.sprite.bounds.size.x;
        Assert.Equal(new Vector3(scale, scale, 1), background.localScale);
        // HiddenObject is moved under the background, so the objects sit under the scaled
        // background.
        Assert.Same(background, GameObject.Find("HiddenObject").transform.parent);
    }

    [Fact]
    public void PopUp_CloseHidesItAndLetsTapsThrough()
    {
        PlayLevel(1);
        // The ad-wait coroutine is started by name. Ten seconds later its pop-up is up and blocks
        // taps until ClosePopUp hides it, without showing NotLoaded.
        Game.StartCoroutine("WaitForVidAds");
        Run("wait 10");
        TapObject(0);
        Assert.NotNull(GameObject.Find("AdPopUpScreen"));
        Assert.True(Listed(0));
        Run("click Controller.ClosePopUp");
        Assert.Null(GameObject.Find("AdPopUpScreen"));
        Assert.Null(GameObject.Find("NotLoaded"));
        TapObject(0);
        Assert.False(Listed(0));
    }
}
