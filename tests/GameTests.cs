/*
 * Drives the game's scripts under xUnit on the stubbed engine. The constructor clears the saved
 * prefs and pending steps and wires a fresh scene. A test first saves any prefs it needs, then
 * calls Start to send Awake and Start in engine order, then acts through the scripts' public
 * methods, SendMessage and PassTime. Restart stops the scheduled steps and builds and starts a new
 * scene over the same prefs, so tests can check what one run saves for the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// PlayerPrefs and the game clock are shared: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    private ClickScript click;
    private DanceScript dance;
    private UpgradeManager shop;
    private TutorialScript tutorial;

    /// <summary>
    /// xUnit makes a new instance for each test, so this runs before every one and nothing saved or
    /// scheduled by another test remains. The clock's time carries on, but due times are counted
    /// from it, so no test depends on its value.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        MonoBehaviour.UnloadScene();
        NewScene();
    }

    // Wires the scene as the example does; Start sends the engine's Awake and Start.
    private void NewScene(bool spaceTrue = false)
    {
        click = new ClickScript();
        dance = new DanceScript { click = click };
        shop = new UpgradeManager
        {
            click = click,
            ds = dance,
            pat = new ParticleSystem(),
            cost = new List<int> { 2, 100, 100, 100 },
            costDisplay = new[] { new Text(), new Text(), new Text(), new Text() },
            kickSpeedDisplay = new Text(),
            kickPowerDisplay = new Text(),
            SleepModeDisplay = new Text(),
            kickSpeedButton = new GameObject(),
            uiPopup = new GameObject(),
            vodkaWhileGone = new Text(),
            spaceTrue = spaceTrue,
        };
        shop.kickSpeedButton.SetActive(true);
        tutorial = new TutorialScript { tutorialList = new[] { new GameObject(), new GameObject(), new GameObject(), new GameObject() }, cs = click };
    }

    private void Start()
    {
        click.SendMessage("Awake");
        foreach (MonoBehaviour part in new MonoBehaviour[] { click, shop, dance, tutorial })
        {
            part.SendMessage("Start");
        }
    }

    /// <summary>
    /// Steps are dropped first so the old scene's beats stop. The prefs stay, so the new scene
    /// loads what the old one saved.
    /// </summary>
    private void Restart()
    {
        MonoBehaviour.UnloadScene();
        NewScene();
        Start();
    }

    /// <summary>
    /// This saves in the form that focus loss writes, the DateTime.ToBinary number as text, which
    /// is how FocusLossSavesVodkaForTheNextStart reads it back.
    /// </summary>
    private static void SaveTimeAgo(TimeSpan away)
    {
        PlayerPrefs.SetString("sysStringSleep", DateTime.Now.Subtract(away).ToBinary().ToString());
    }

    [Fact]
    public void DanceEarnsVodka()
    {
        click.kickPerClick = 3;
        click.SendMessage("Awake");
        dance.SendMessage("Start");
        // The shop and tutorial aren't started, so the beats alone add kicks. Steps of 0.5 s add
        // up exactly, so the 120th beat falls on 60 s and runs, since PassTime takes steps due at
        // the end.
        MonoBehaviour.PassTime(60);
        // 120 beats of 3 kicks, 10 kicks a vodka, the rest carried over.
        Assert.Equal(36, click.vodka);
    }

    [Fact]
    public void ShopShowsSavedValues()
    {
        PlayerPrefs.SetInt("Cost 1", 1500);
        PlayerPrefs.SetFloat("DanceSpeed", 0.36f);
        PlayerPrefs.SetInt("ClickPower", 2);
        PlayerPrefs.SetInt("sleepSeconds", 3);
        Start();
        Assert.Equal(new[] { "Cost: 2", "Cost: 1.50K", "Cost: 100", "Cost: 100" }, shop.costDisplay.Select(cost => cost.text));
        Assert.Equal("SPEED:    0.36 sEC", shop.kickSpeedDisplay.text);
        Assert.Equal("POWER:   2 P", shop.kickPowerDisplay.text);
        Assert.Equal("TIME:        3 hoUrs", shop.SleepModeDisplay.text);
    }

    [Fact]
    public void OldSaveIsMigratedOnce()
    {
        PlayerPrefs.SetInt("ClickPower", 15);
        PlayerPrefs.SetInt("ClickMax", 100);
        // Unlike PowerUpgradeRaisesPower, this test saves no "After Update". The restart checks
        // that a second Start keeps the power at 18.
        Start();
        Assert.Equal(18, click.kickPerClick);
        Assert.Equal(click.maxKicks, PlayerPrefs.GetInt("ClickMax"));
        Restart();
        Assert.Equal(18, click.kickPerClick);
    }

    [Theory]
    [InlineData(1, 3 * 3600, 720, "720")]
    [InlineData(2, 3600, 720, "720")]
    [InlineData(2, 100, 20, null)]
    [InlineData(0, 3600, 0, null)]
    public void TimeAwayIsCredited(int hoursBought, int secondsAway, int vodka, string popup)
    {
        PlayerPrefs.SetInt("sleepSeconds", hoursBought);
        SaveTimeAgo(TimeSpan.FromSeconds(secondsAway));
        // No time passes, so the vodka is the credit alone. The rows expect one vodka per 5 s
        // credited, which is what a 0.5 s beat of one kick at 10 kicks a vodka earns, capped at
        // the hours bought. So 3 h away with 1 h bought gives 3600 s and 720, 100 s gives 20, and
        // 0 h gives 0.
        Start();
        Assert.Equal(vodka, click.vodka);
        Assert.Equal(popup != null, shop.uiPopup.activeSelf);
        Assert.Equal(popup, shop.vodkaWhileGone.text);
        // The engine sends focus-gained on launch too: the same time away is not credited again.
        shop.SendMessage("OnApplicationFocus", true);
        Assert.Equal(vodka, click.vodka);
    }

    [Fact]
    public void FocusLossSavesVodkaForTheNextStart()
    {
        Start();
        click.vodka = 42;
        shop.SendMessage("OnApplicationFocus", false);
        long saved = long.Parse(PlayerPrefs.GetString("sysStringSleep"));
        Assert.True(DateTime.Now - DateTime.FromBinary(saved) < TimeSpan.FromMinutes(1));
        // Only moments pass before the restart, so nothing is credited for time away and exactly
        // the saved 42 comes back.
        Restart();
        Assert.Equal(42, click.vodka);
    }

    [Fact]
    public void SpeedUpgradeSpeedsTheDance()
    {
        Start();
        click.vodka = 150;
        shop.PurchaseKickUpgrade();
        Assert.Equal(50, click.vodka);
        Assert.Equal("SPEED:    0.43 sEC", shop.kickSpeedDisplay.text);
        Assert.Equal("Cost: 162", shop.costDisplay[1].text);
        Assert.Equal(0.43f, PlayerPrefs.GetFloat("DanceSpeed"));
        Assert.Equal(162, PlayerPrefs.GetInt("Cost 1"));
        // Ten beats at 0.43 s fit in 4.4 s; at 0.5 s only eight would.
        MonoBehaviour.PassTime(4.4f);
        Assert.Equal(51, click.vodka);
    }

    [Fact]
    public void SpeedUpgradeNeedsItsPrice()
    {
        Start();
        click.vodka = 99;
        shop.PurchaseKickUpgrade();
        Assert.Equal(99, click.vodka);
        Assert.Equal(0.5f, dance.danceSpeed);
        Assert.Equal("Cost: 100", shop.costDisplay[1].text);
    }

    [Fact]
    public void SpeedBelowATenthIsMaxed()
    {
        PlayerPrefs.SetFloat("DanceSpeed", 0.09f);
        Start();
        // 0.09 is under a tenth, so Start shows the top speed and hides the button that NewScene
        // shows.
        Assert.Equal("SPEED:   FAST BOI", shop.kickSpeedDisplay.text);
        Assert.Equal("MAX BOOST", shop.costDisplay[1].text);
        Assert.False(shop.kickSpeedButton.activeSelf);
    }

    [Theory]
    [InlineData(10, 2, 11)]
    [InlineData(21, 4, 23)]
    public void PowerUpgradeRaisesPower(int maxKicks, int power, int newMaxKicks)
    {
        // Each row gives the saved ClickMax, then the power and kicks per vodka after one upgrade.
        // The price of 100 goes to 172 in both rows.
        PlayerPrefs.SetInt("After Update", 1);
        PlayerPrefs.SetInt("ClickMax", maxKicks);
        Start();
        click.vodka = 100;
        shop.PurchasePowerUpgrade();
        Assert.Equal(0, click.vodka);
        Assert.Equal(new[] { power, newMaxKicks, 172 }, new[] { click.kickPerClick, click.maxKicks, shop.cost[3] });
        Assert.Equal(new[] { power, newMaxKicks, 172 }, new[] { PlayerPrefs.GetInt("ClickPower"), PlayerPrefs.GetInt("ClickMax"), PlayerPrefs.GetInt("Cost 3") });
    }

    [Fact]
    public void SleepUpgradeAddsAnHour()
    {
        Start();
        click.vodka = 100;
        shop.PurchaseSleepUpgrade();
        Assert.Equal("TIME:        1 hoUrs", shop.SleepModeDisplay.text);
        Assert.Equal("Cost: 182", shop.costDisplay[2].text);
        Assert.Equal(new[] { 1, 182 }, new[] { PlayerPrefs.GetInt("sleepSeconds"), PlayerPrefs.GetInt("Cost 2") });
    }

    [Theory]
    [InlineData(false, "Cost: 10")]
    [InlineData(true, "Cost: 5")]
    public void AmountSetsTheWorkersPrice(bool spaceTrue, string price)
    {
        NewScene(spaceTrue);
        Start();
        // Five workers cost 10 at 2 each, or 5 at 1 each with spaceTrue. ChangeValue shows the
        // price of one, and an empty amount shows 0 without throwing.
        shop.GetInput("5");
        Assert.Equal(price, shop.costDisplay[0].text);
        shop.ChangeValue();
        Assert.Equal(spaceTrue ? "Cost: 1" : "Cost: 2", shop.costDisplay[0].text);
        shop.GetInput("");
        Assert.Equal("Cost: 0", shop.costDisplay[0].text);
    }

    [Fact]
    public void BuyingWorkersPaysAndPlaysABurst()
    {
        Start();
        click.vodka = 20;
        shop.GetInput("5");
        // The 5 workers cost 10 of the 20, and the count of 1 + 5 is saved. The burst plays once
        // at the purchase, then runs on the game clock: 5 plays after a second, and 165 in all
        // after the second purchase and 30 s.
        shop.PurchasedSlav();
        Assert.Equal(10, click.vodka);
        Assert.Equal(6, PlayerPrefs.GetInt("Slavs"));
        Assert.Equal(1, shop.pat.plays);
        MonoBehaviour.PassTime(1);
        Assert.Equal(5, shop.pat.plays);
        click.vodka = 400;
        shop.GetInput("200");
        shop.PurchasedSlav();
        MonoBehaviour.PassTime(30);
        Assert.Equal(165, shop.pat.plays);
    }

    [Fact]
    public void TutorialShowsEachHintOnce()
    {
        Start();
        GameObject[] hints = tutorial.tutorialList;
        Assert.Equal(new[] { true, false, false, false }, hints.Select(hint => hint.activeSelf));
        // Ten 0.5 s beats give the first vodka at 5.0 s, and by 5.4 s it has brought up the
        // purchase hint.
        MonoBehaviour.PassTime(5.4f);
        Assert.Equal(1, click.vodka);
        Assert.True(hints[1].activeSelf);
        tutorial.OpenWorldTutorial();
        Assert.False(hints[3].activeSelf);
        // Called before the shop hint, the world hint stays hidden. After the restart, hints
        // already seen stay hidden, the world hint shows, and once dismissed it doesn't return.
        tutorial.ShopTutorial();
        Assert.True(hints[2].activeSelf);
        Restart();
        hints = tutorial.tutorialList;
        Assert.False(hints[0].activeSelf);
        tutorial.ShopTutorial();
        Assert.False(hints[2].activeSelf);
        tutorial.OpenWorldTutorial();
        Assert.True(hints[3].activeSelf);
        hints[3].SetActive(false);
        tutorial.OpenWorldTutorial();
        Assert.False(hints[3].activeSelf);
    }

    [Fact]
    public void PurchaseHintShowsAfterARestartBeforeTheFirstVodka()
    {
        PlayerPrefs.SetInt("Tutorial", 1);
        Start();
        MonoBehaviour.PassTime(5.4f);
        Assert.True(tutorial.tutorialList[1].activeSelf);
    }

    [Fact]
    public void BattlePointersShowOnce()
    {
        Start();
        tutorial.DisplayPointers();
        Assert.True(tutorial.tutorialList[3].activeSelf);
        Restart();
        // The components are new after a restart, so whatever stops the pointers showing again is
        // kept in PlayerPrefs.
        tutorial.DisplayPointers();
        Assert.False(tutorial.tutorialList[3].activeSelf);
    }

    [Theory]
    [InlineData(999, "999")]
    [InlineData(1000, "1.00K")]
    [InlineData(2500000, "2.50M")]
    [InlineData(2000000000, "2.00B")]
    public void CurrencyText(int value, string text)
    {
        Assert.Equal(text, CurrencyConverter.Instance.GetCurrencyIntoString(value));
    }
}
