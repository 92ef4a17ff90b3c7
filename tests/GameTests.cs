/*
 * Each test drives a new Host with the action strings a user would type, then checks the scene
 * objects, the PlayerPrefs values and the lines printed to the console. The scene, the time scale
 * and the console writer are static, and PlayerPrefs is static and kept in a file, so the assembly
 * attribute runs the tests one at a time. xUnit builds a new GameTests for each test, and its
 * constructor captures the output and wipes the saved settings. Settings must be set before Run,
 * because the host's constructor already runs the menu's first frames.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// What the game does, each through the host as a user drives it.
public class GameTests
{
    /// <summary>
    /// Collects everything printed during one test, so Contains and Count see the whole test's
    /// output, earlier actions included.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        System.Console.SetOut(output);
        PlayerPrefs.DeleteAll();
    }

    static Host Run(params string[] actions)
    {
        Host host = new Host();
        foreach (string action in actions)
        {
            host.Do(action);
        }
        return host;
    }

    int Count(string line)
    {
        // Counts printed lines equal to the text after trimming, which also strips the '\r' of
        // Windows line endings. A line holding more words does not count.
        return output.ToString().Split('\n').Count(printed => printed.Trim() == line);
    }

    static AudioSource[] CarAudio(GameObject car)
    {
        // Returns the engine and skid sources under the car's AllAudioSources child.
        return car.GetComponent<RCC_CarControllerV3>().allAudioSources.transform.GetComponentsInChildren<AudioSource>();
    }

    [Fact]
    public void MenuStartShowsBannerHidesPanelsAndAppliesSettings()
    {
        // A saved 1 turns a sound setting off, as SettingsAreKeptAndShown shows. The button of the
        // current control is made non-interactable, and UI 1 disables Accelerometer here.
        PlayerPrefs.SetInt("UI", 1);
        PlayerPrefs.SetInt("Music", 1);
        PlayerPrefs.SetInt("Sound", 1);
        menuScript menu = Run().Script<menuScript>();
        Assert.Contains("AdsManager.ShowBannerAtBottom", output.ToString());
        Assert.False(menu.loading.activeSelf);
        Assert.False(menu.back.activeSelf);
        Assert.False(menu.accelerometer.GetComponent<Button>().interactable);
        Assert.True(menu.steering.GetComponent<Button>().interactable);
        Assert.True(GameObject.Find("BGMusic").GetComponent<AudioSource>().mute);
        Assert.True(menu.clickSound.GetComponent<AudioSource>().mute);
    }

    [Fact]
    public void MenuUnlocksLevelImagesUpToTheOneAfterSavedLevel()
    {
        // SavedLevel 3 unlocks images 1 to 4: every saved level plus the next one.
        PlayerPrefs.SetInt("SavedLevel", 3);
        Transform images = Run().Script<LevelsManager>().levelPanel.transform;
        for (int i = 1; i <= 10; i++)
        {
            Assert.Equal(i <= 4, images.Find("Level" + i + "Image").GetComponent<Button>().interactable);
        }
    }

    [Fact]
    public void MenuMovesBetweenScreens()
    {
        Host host = Run("menuScript.Play");
        menuScript menu = host.Script<menuScript>();
        Assert.True(menu.levelsMenu.activeSelf);
        Assert.True(menu.back.activeSelf);
        // A key action spans two frames, pressed in the first and released in the second.
        host.Do("key Escape");
        Assert.True(menu.startMenu.activeSelf);
        Assert.False(menu.levelsMenu.activeSelf);
        host.Do("menuScript.Options");
        Assert.True(menu.optionMenu.activeSelf);
        Assert.True(menu.optionMenu.transform.Find("Sound/SoundOn").gameObject.activeSelf);
        host.Do("menuScript.Back");
        Assert.True(menu.startMenu.activeSelf);
        Assert.False(menu.optionMenu.activeSelf);
        host.Do("key Escape");
        Assert.True(menu.quitMenu.activeSelf);
        Assert.False(menu.startMenu.activeSelf);
        // This count is cumulative over the test's actions so far, not only the last one.
        Assert.Equal(3, Count("AdsManager.ShowUnityAdmobHeyzap"));
        host.Do("menuScript.QuitNO");
        Assert.True(menu.startMenu.activeSelf);
        host.Do("menuScript.Quit");
        Assert.Equal(2, Count("Application.Quit"));
    }

    [Fact]
    public void SettingsAreKeptAndShown()
    {
        Host host = Run("menuScript.Options", "menuScript.SoundOff", "menuScript.MusicOff", "menuScript.Steering");
        menuScript menu = host.Script<menuScript>();
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Assert.Equal(2, PlayerPrefs.GetInt("UI"));
        Assert.True(menu.optionMenu.transform.Find("Sound/SoundOff").gameObject.activeSelf);
        Assert.False(menu.optionMenu.transform.Find("Music/MusicOn").gameObject.activeSelf);
        Assert.True(GameObject.Find("BGMusic").GetComponent<AudioSource>().mute);
        Assert.False(menu.steering.GetComponent<Button>().interactable);
        host.Do("menuScript.SoundOn");
        host.Do("menuScript.MusicOn");
        host.Do("menuScript.LRButtons");
        Assert.Equal(2, PlayerPrefs.GetInt("Sound"));
        Assert.Equal(2, PlayerPrefs.GetInt("Music"));
        Assert.False(menu.clickSound.GetComponent<AudioSource>().mute);
        Assert.True(menu.optionMenu.transform.Find("Music/MusicOn").gameObject.activeSelf);
        Assert.False(menu.LRArrows.GetComponent<Button>().interactable);
        Assert.True(menu.steering.GetComponent<Button>().interactable);
    }

    [Fact]
    public void MoreAndShareOpenTheStoreAndTheShareSheet()
    {
        Run("menuScript.More", "menuScript.Share");
        Assert.Contains("Application.OpenURL https://play.google.com/store/apps/developer", output.ToString());
        Assert.Contains("SocialNetworks.ShareURL", output.ToString());
    }

    [Fact]
    public void LevelCarouselStopsAtBothEnds()
    {
        // Prev on the first level must leave level1 showing. Ten Next presses are one more than
        // the nine needed to reach level10, so the last press checks the upper stop.
        Host host = Run("menuScript.Play", "LevelsManager.Prev");
        LevelsManager levels = host.Script<LevelsManager>();
        Assert.True(levels.level1.activeSelf);
        for (int i = 0; i < 10; i++)
        {
            host.Do("LevelsManager.Next");
        }
        Assert.True(levels.level10.activeSelf);
        Assert.False(levels.level9.activeSelf);
        Assert.True(levels.levelPanel.transform.Find("Level10Image").gameObject.activeSelf);
        host.Do("LevelsManager.Prev");
        Assert.True(levels.level9.activeSelf);
        Assert.False(levels.levelPanel.transform.Find("Level10Image").gameObject.activeSelf);
    }

    [Fact]
    public void LevelChoiceLoadsTheCityBehindTheLoadingPanel()
    {
        Host host = Run("menuScript.Play");
        GameObject loading = host.Script<menuScript>().loading;
        host.Do("LevelsManager.Level3");
        Assert.True(loading.activeSelf);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // The city scene builds no LevelManager, so the one found here is the menu's, kept across
        // the load, and it still holds the chosen level.
        Assert.Equal(3, GameObject.Find("LevelManager").GetComponent<LevelsManager>().levelNumber);
    }

    [Fact]
    public void CarPickerBrowsesUnlocksAndChoosesACar()
    {
        PlayerPrefs.SetFloat("TotalRewards", 600);
        // Three Next presses are one more than needed to reach car3, so the last one checks the
        // stop; three Prev presses then return to car1.
        Host host = Run("CarsManager.Next", "CarsManager.Next", "CarsManager.Next");
        CarsManager cars = host.Script<CarsManager>();
        Assert.True(cars.car3.activeSelf);
        Assert.False(cars.car2.activeSelf);
        host.Do("CarsManager.Prev");
        host.Do("CarsManager.Prev");
        host.Do("CarsManager.Prev");
        Assert.True(cars.car1.activeSelf);
        host.Do("CarsManager.UnlockCar2");
        // Unlocking car 2 costs 250, so 600 - 250 = 350.
        Assert.Equal(350, PlayerPrefs.GetFloat("TotalRewards"));
        Assert.True(cars.Car2Btn.interactable);
        Assert.False(cars.Car2Btn.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(cars.Car2Btn.transform.GetChild(1).gameObject.activeSelf);
        host.Do("CarsManager.Car2");
        // The static index is 1 for the second car.
        Assert.Equal(1, CarsManager.car);
        Assert.True(cars.trackMenu.activeSelf);
        Assert.False(cars.carsMenu.activeSelf);
    }

    [Fact]
    public void UnlockingBothCarsSpendsFromTheBalanceLeft()
    {
        // 750 covers 250 for car 2 plus 500 for car 3, so both unlock and the balance reaches 0
        // only if the second price is paid from what the first left.
        PlayerPrefs.SetFloat("TotalRewards", 750);
        Run("CarsManager.UnlockCar2", "CarsManager.UnlockCar3");
        Assert.Equal(0, PlayerPrefs.GetFloat("TotalRewards"));
    }

    [Fact]
    public void CitySetsUpTheChosenLevel()
    {
        // The action runs in the menu scene. Press finds LevelsManager although its panel is
        // hidden, and the city is built before Run returns.
        CityLevelsManager city = Run("LevelsManager.Level8").Script<CityLevelsManager>();
        Assert.Contains("AdsManager.HideBanner", output.ToString());
        Assert.Equal("8", city.levelno.GetComponent<Text>().text);
        Assert.True(city.sp8.activeSelf && city.ep8.activeSelf && city.pcar3.activeSelf && city.tcar6.activeSelf);
        Assert.False(city.sp1.activeSelf || city.ep9.activeSelf || city.tcar7.activeSelf);
        // sp8 was placed at (800, 0, 0) with rotation (0, 1, 0, 0), so equal values mean the car
        // was moved onto it.
        Assert.Equal(city.sp8.transform.position, city.player.transform.position);
        Assert.Equal(city.sp8.transform.rotation, city.player.transform.rotation);
    }

    [Fact]
    public void PauseStopsAndResumesPlay()
    {
        Host host = Run("LevelsManager.Level1");
        PauseManager pause = host.Script<PauseManager>();
        // The level opens paused on the instruction panel.
        Assert.Equal(0, Time.timeScale);
        Assert.True(pause.instructionPanel.activeSelf);
        host.Do("PauseManager.BackResume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(pause.instructionPanel.activeSelf);
        host.Do("key Escape");
        Assert.Equal(0, Time.timeScale);
        Assert.True(pause.PauseMenu.activeSelf);
        Assert.False(pause.minimap.activeSelf);
        Assert.True(CarAudio(pause.player).All(audio => audio.mute));
        Assert.Contains("AdsManager.ShowUnityAdmobHeyzap", output.ToString());
        host.Do("PauseManager.Restart");
        // Restart rebuilds the scene, so a new PauseManager replaces the old one while the build
        // index stays 1.
        Assert.NotSame(pause, host.Script<PauseManager>());
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        host.Do("PauseManager.Home");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ResumeUnmutesTheCarWhenSoundWasNeverSet()
    {
        // The settings were wiped, so Sound reads 0, and resuming must still leave the car
        // unmuted.
        Host host = Run("LevelsManager.Level1", "PauseManager.Pause", "PauseManager.BackResume");
        Assert.False(CarAudio(host.Script<StartPointTrigger>().car).Any(audio => audio.mute));
    }

    [Fact]
    public void RaceTimesLapsCountsHitsAndResets()
    {
        PlayerPrefs.SetInt("Sound", 1);
        PlayerPrefs.SetInt("UI", 1);
        // "wait 7" is 56 frames of 0.125 s, and the counter reads "07".
        Host host = Run("LevelsManager.Level1", "PauseManager.BackResume", "enter StartPoint", "wait 7");
        StartPointTrigger trigger = host.Script<StartPointTrigger>();
        Assert.Contains("RCC_MobileButtons.ChangeController 1", output.ToString());
        Assert.True(CarAudio(trigger.car).All(audio => audio.mute));
        Assert.Equal("07", GameObject.Find("Counter").GetComponent<Text>().text);
        host.Do("hit Police");
        // One police hit takes 3 off maxspeed, from 180 to 177, and the damage bar's x scale
        // becomes 177/180.
        Assert.Equal(177, trigger.car.GetComponent<RCC_CarControllerV3>().maxspeed);
        Assert.Equal(177f / 180, trigger.damageBar.transform.localScale.x);
        Assert.True(trigger.busted.activeSelf);
        host.Do("hit Wall");
        // A wall hit while the busted panel is up shows no crash panel. After wait 2 (16 frames)
        // busted is gone, and the next wall hit shows the crash panel.
        Assert.False(trigger.crash.activeSelf);
        host.Do("wait 2");
        Assert.False(trigger.busted.activeSelf);
        host.Do("hit Wall");
        Assert.True(trigger.crash.activeSelf);
        host.Do("StartPointTrigger.Reset");
        Assert.Equal(Quaternion.identity, trigger.transform.rotation);
        Assert.Equal(3, trigger.transform.position.y);
    }

    [Theory]
    [InlineData(5, 4, 5)]
    [InlineData(1, 4, 4)]
    [InlineData(10, 10, 10)]
    public void EndPointRaisesProgressOnlyForTheFirstLevelNotYetBeaten(int level, int saved, int expected)
    {
        // Cases: finishing 5 with 4 saved gives 5, replaying 1 keeps 4, and finishing 10 with 10
        // saved stays 10.
        PlayerPrefs.SetInt("SavedLevel", saved);
        StartPointTrigger trigger = Run("LevelsManager.Level" + level, "PauseManager.BackResume", "enter EndPoint").Script<StartPointTrigger>();
        Assert.Equal(expected, PlayerPrefs.GetInt("SavedLevel"));
        // This uses activeInHierarchy because LevelComplete sits under the hidden
        // FailCompleteCanvas, and both must be shown.
        Assert.True(trigger.levelComplete.activeInHierarchy);
        Assert.True(trigger.pcars[0].GetComponent<AudioSource>().mute);
        Assert.False(trigger.car.activeSelf);
    }

    [Fact]
    public void RunFailsWithNoHealthLeftAndKeepsProgress()
    {
        PlayerPrefs.SetInt("SavedLevel", 4);
        Host host = Run("LevelsManager.Level1", "PauseManager.BackResume");
        // Sixty separate wall hits, one action and one frame each, end the run on the time-up
        // panel without touching the saved level.
        for (int i = 0; i < 60; i++)
        {
            host.Do("hit Wall");
        }
        StartPointTrigger trigger = host.Script<StartPointTrigger>();
        Assert.True(trigger.timeup.activeInHierarchy);
        Assert.False(trigger.car.activeSelf);
        Assert.Equal(4, PlayerPrefs.GetInt("SavedLevel"));
    }

    [Fact]
    public void LevelCompleteRestartsAndGoesHome()
    {
        // There is no BackResume here, because Touch does not depend on the time scale. The end
        // point is reached while the opening pause is still on.
        Host host = Run("LevelsManager.Level2", "enter EndPoint");
        StartPointTrigger trigger = host.Script<StartPointTrigger>();
        host.Do("LevelCompleteManager.Restart");
        Assert.NotSame(trigger, host.Script<StartPointTrigger>());
        Assert.Equal("2", host.Script<CityLevelsManager>().levelno.GetComponent<Text>().text);
        host.Do("LevelCompleteManager.Home");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void LevelCompleteNextGoesOnUpToLevelTenThenHome()
    {
        // From level 9, Next loads level 10; Next after finishing level 10 goes to the menu
        // instead.
        Host host = Run("LevelsManager.Level9", "enter EndPoint", "LevelCompleteManager.Next");
        Assert.Equal("10", host.Script<CityLevelsManager>().levelno.GetComponent<Text>().text);
        host.Do("enter EndPoint");
        host.Do("LevelCompleteManager.Next");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void BackKeyQuitsUnlessStartAppShowsItsAd()
    {
        // The StartAppWrapper stub shows one ad per loadAd and then clears its flag. The first
        // Escape is therefore taken by the ad, and the second reaches Application.Quit, which
        // stops the host.
        Host host = Run("key Escape");
        Assert.True(host.running);
        Assert.Contains("StartApp: ad shown", output.ToString());
        host.Do("key Escape");
        Assert.False(host.running);
    }
}
