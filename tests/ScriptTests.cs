/*
 * xUnit facts that build the example scene with Host.Build, play frames through UnityPlayer.Play
 * and check what the scripts print to Console and store in PlayerPrefs. All output goes to one
 * shared StringWriter, which the Play helper clears before each press so a result holds only that
 * step's lines. Several facts call UnityPlayer.Clear and Build again while keeping PlayerPrefs, to
 * see how the scripts read values saved by an earlier start.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// The scripts' state is static: the tests run one at a time, each from a cleared scene and cleared PlayerPrefs.
public class ScriptTests
{
    static StringWriter output = new StringWriter();

    /// <summary>
    /// xUnit makes a new instance for each fact, so this resets every static the stubs keep: the
    /// scene with its pending invokes and coroutines, the saved prefs file, and the store's paid
    /// flag and receipts.
    /// </summary>
    public ScriptTests()
    {
        UnityPlayer.Clear();
        PlayerPrefs.DeleteAll();
        StoreController.paid = false;
        StoreController.receipts.Clear();
        Console.SetOut(output);
    }

    // What a player sees and hears while the button is pressed and the frames of the given seconds play.
    static string Play(float seconds, Action press = null)
    {
        output.GetStringBuilder().Clear();
        press?.Invoke();
        UnityPlayer.Play(seconds);
        return output.ToString();
    }

    /// <summary>
    /// A name not in the scene makes GameObject.Find return null, and this then throws.
    /// </summary>
    static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    static int Count(string text, string line)
    {
        // Counts lines that start with the prefix, so "instantiated:" counts every clone whatever
        // its name.
        return text.Split('\n').Count(l => l.StartsWith(line));
    }

    [Fact]
    public void MusicFollowsTheSavedSettingAndTheButtonFlipsIt()
    {
        Host.Build();
        var seen = Play(0.1f);
        Assert.Contains("sound: Settings plays", seen);
        Assert.Contains("sprite: Music = off", seen);

        seen = Play(0.1f, Find<Settings>("Settings").musicOnOff);
        Assert.Contains("sound: Settings stops", seen);
        Assert.Contains("sprite: Music = on", seen);
        Assert.Equal(1, PlayerPrefs.GetInt("musicoff"));

        // PlayerPrefs is kept across the rebuild, so the second start must read musicoff = 1 and
        // begin stopped.
        UnityPlayer.Clear();
        Host.Build();
        seen = Play(0.1f);
        Assert.Contains("sound: Settings stops", seen);
        Assert.Contains("sprite: Music = on", seen);

        seen = Play(0.1f, Find<Settings>("Settings").musicOnOff);
        Assert.Contains("sound: Settings plays", seen);
        Assert.Contains("sprite: Music = off", seen);
        Assert.Equal(0, PlayerPrefs.GetInt("musicoff"));
    }

    [Fact]
    public void LikeGameOpensTheStorePage()
    {
        Host.Build();
        Play(0.1f);
        Assert.Contains("url: https://play.google.com/store/apps/details?id=", Play(0.1f, Find<Settings>("Settings").likeGame));
    }

    [Fact]
    public void NavigationButtonsLoadTheirScenes()
    {
        PlayerPrefs.SetInt("lastLevel", 1);
        Host.Build();
        Play(0.1f);
        var settings = Find<Settings>("Settings");
        var success = Find<SuccessController>("SuccessController");
        Assert.Contains("scene: Levels", Play(0.1f, settings.loadLevels));
        Assert.Contains("scene: Tutorial", Play(0.1f, settings.loadTutorial));
        Assert.Contains("scene: home", Play(0.1f, success.loadHome));
        Assert.Contains("scene: Levels", Play(0.1f, success.loadLevels));
        // The trailing newline makes the check match the whole scene name, so "Level10" would not
        // pass.
        Assert.Contains("scene: Level1\n", Play(0.1f, success.playAgain));

        // nextLevel is expected to fade out first and to load Level2 only after more than 0.5 and
        // at most 1 second.
        var seen = Play(0.5f, success.nextLevel);
        Assert.Contains("animator: SuccessController trigger FadeOut", seen);
        Assert.DoesNotContain("scene:", seen);
        Assert.Contains("scene: Level2\n", Play(0.5f));

        Assert.Contains("scene: Level1\n", Play(0.1f, success.loadFirstLevel));
        Assert.Equal(1, PlayerPrefs.GetInt("lastLevel"));
    }

    [Fact]
    public void HomeDropsTheBallsOneByOneOnlyOnItsFirstStart()
    {
        Host.Build();
        // No ball is expected in the first 0.9 seconds; the first ball and its sound are expected
        // by 1.2 seconds, and the other two within the next 2.
        Assert.Equal(0, Count(Play(0.9f), "instantiated:"));
        var seen = Play(0.3f);
        Assert.Equal(1, Count(seen, "instantiated: Ball1"));
        Assert.Equal(1, Count(seen, "sound: Spawner plays"));
        seen = Play(2f);
        Assert.Equal(1, Count(seen, "instantiated: Ball2"));
        Assert.Equal(1, Count(seen, "instantiated: Ball3"));

        Assert.Equal(0, Count(Play(3f, Find<Spawner>("Spawner").startSpawn), "instantiated:"));

        // Prefs survive this rebuild, so a second start is expected to drop no balls.
        UnityPlayer.Clear();
        Host.Build();
        Assert.Equal(0, Count(Play(3f), "instantiated:"));
    }

    [Fact]
    public void RemoveAdsFailsUnpaidAndRemovesThemPaid()
    {
        Host.Build();
        Play(0.1f);
        var purchaser = Find<Purchaser>("Purchaser");
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'noads1'", Play(0.1f, purchaser.removeAds));
        Assert.Equal(0, PlayerPrefs.GetInt("RemoveADS"));

        // With paid set, the stub's InitiatePurchase adds a receipt and calls ProcessPurchase
        // instead of OnPurchaseFailed.
        StoreController.paid = true;
        Play(0.1f, purchaser.removeAds);
        Assert.Equal(1, PlayerPrefs.GetInt("RemoveADS"));
    }

    [Fact]
    public void RestorePurchasesRemovesAdsOnlyForABoughtProduct()
    {
        Host.Build();
        Play(0.1f);
        var purchaser = Find<Purchaser>("Purchaser");
        Play(0.1f, purchaser.RestorePurchases);
        Assert.Equal(0, PlayerPrefs.GetInt("RemoveADS"));

        StoreController.paid = true;
        Play(0.1f, purchaser.removeAds);
        // DeleteAll drops RemoveADS but not the stub's static receipts, so the restore can only
        // set it again from the product's receipt.
        PlayerPrefs.DeleteAll();
        Play(0.1f, purchaser.RestorePurchases);
        Assert.Equal(1, PlayerPrefs.GetInt("RemoveADS"));
    }

    [Fact]
    public void LevelCompleteShowsTheLevelAndItsStarsOneByOne()
    {
        PlayerPrefs.SetInt("lastLevel", 1);
        PlayerPrefs.SetInt("LevelStar1", 2);
        Host.Build();
        var seen = Play(0.1f);
        // Level 1/3 uses Build's totalLevels of 3; the expected 9 in 2/9 matches three stars for
        // each of those levels.
        Assert.Contains("text: LevelText = Level 1/3", seen);
        Assert.Contains("text: StarsText = 2/9", seen);
        Assert.Contains("shown: Star1", seen);
        Assert.Contains("effect: Star1 plays", seen);
        Assert.DoesNotContain("shown: Star2", seen);
        // With two saved stars, Star2 is expected within 2 more seconds and Star3 never; lastLevel
        // then moves from 1 to 2.
        seen = Play(2f);
        Assert.Contains("shown: Star2", seen);
        Assert.Contains("effect: Star2 plays", seen);
        Assert.DoesNotContain("Star3", seen);
        Assert.Equal(2, PlayerPrefs.GetInt("lastLevel"));
    }

    [Fact]
    public void LastLevelCountsEveryLevelsStarsThenLoadsGameOver()
    {
        PlayerPrefs.SetInt("lastLevel", 3);
        PlayerPrefs.SetInt("LevelStar1", 3);
        PlayerPrefs.SetInt("LevelStar2", 2);
        PlayerPrefs.SetInt("LevelStar3", 1);
        Host.Build();
        // The stars of all three levels sum to 3 + 2 + 1 = 6; GameOver is expected after 1.9 and
        // by 2.1 seconds, with lastLevel left at 3.
        var seen = Play(1.9f);
        Assert.Contains("text: LevelText = Level 3/3", seen);
        Assert.Contains("text: StarsText = 6/9", seen);
        Assert.DoesNotContain("scene: GameOver", seen);
        Assert.Contains("scene: GameOver", Play(0.2f));
        Assert.Equal(3, PlayerPrefs.GetInt("lastLevel"));
        Assert.Contains("scene: Level3\n", Play(0.1f, Find<SuccessController>("SuccessController").playAgain));
    }

    [Fact]
    public void FourthCompletionShowsAnInterstitialUnlessAdsAreRemoved()
    {
        PlayerPrefs.SetInt("admobCounter", 3);
        Host.Build();
        // A saved admobCounter of 3 gives one interstitial and resets the counter to 1; with
        // RemoveADS = 1 no ad shows and it stays 3.
        Assert.Equal(1, Count(Play(1f), "ad: interstitial shown"));
        Assert.Equal(1, PlayerPrefs.GetInt("admobCounter"));

        UnityPlayer.Clear();
        PlayerPrefs.SetInt("admobCounter", 3);
        PlayerPrefs.SetInt("RemoveADS", 1);
        Host.Build();
        Assert.DoesNotContain("ad:", Play(1f));
        Assert.Equal(3, PlayerPrefs.GetInt("admobCounter"));
    }
}
