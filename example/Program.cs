// Plays the engine's part: builds the scene in code, starts it as Unity does, turns each typed
// command into the event that a button, a field or the system would send, and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

var click = new ClickScript();
var dance = new DanceScript { click = click };
// spaceTrue is set when any command-line argument is exactly "space". The four prices line up by
// index with the four cost texts that PrintScreen prints.
var shop = new UpgradeManager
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
    spaceTrue = args.Contains("space"),
};
// The button starts shown, and the shop's Start can hide it when the saved speed is already maxed.
shop.kickSpeedButton.SetActive(true);
string[] hintNames = { "intro", "purchase", "shop", "world" };
// There is one hint object per name, in the same order, because PrintScreen pairs names and
// objects by index.
var tutorial = new TutorialScript { tutorialList = hintNames.Select(name => new GameObject()).ToArray(), cs = click };

// Each command gets the text after its first word, or an empty string; only amount and wait read
// it.
var commands = new Dictionary<string, Action<string>>
{
    ["click"] = _ => click.Click(),
    ["speed"] = _ => shop.PurchaseKickUpgrade(),
    ["power"] = _ => shop.PurchasePowerUpgrade(),
    ["sleep"] = _ => shop.PurchaseSleepUpgrade(),
    ["amount"] = text => shop.GetInput(text),
    ["one"] = _ => shop.ChangeValue(),
    ["buy"] = _ => shop.PurchasedSlav(),
    ["shop"] = _ => tutorial.ShopTutorial(),
    ["world"] = _ => tutorial.OpenWorldTutorial(),
    ["battle"] = _ => tutorial.DisplayPointers(),
    ["away"] = _ => shop.SendMessage("OnApplicationFocus", false),
    ["back"] = _ => shop.SendMessage("OnApplicationFocus", true),
    ["wait"] = text => MonoBehaviour.PassTime(float.Parse(text, CultureInfo.InvariantCulture)),
};

// Awake runs before any Start, as the engine does, and Start then reaches each part in this order.
click.SendMessage("Awake");
foreach (MonoBehaviour part in new MonoBehaviour[] { click, shop, dance, tutorial })
{
    part.SendMessage("Start");
}
PrintScreen();

string line;
while ((line = Console.ReadLine()) != null)
{
    // The line splits in two at the first space, so "amount 25" gives the command and "25". An
    // empty line gives one empty word, which no command matches, so the list is printed.
    string[] words = line.Trim().Split(' ', 2);
    Action<string> command;
    if (!commands.TryGetValue(words[0], out command))
    {
        Console.WriteLine("commands: click, speed, power, sleep, amount N, one, buy, shop, world, battle, away, back, wait N");
        continue;
    }
    try
    {
        command(words.Length > 1 ? words[1] : "");
    }
    catch (Exception e)
    {
        // A failing command, such as wait with no number, prints its exception and the loop goes
        // on. SendMessage passes the handler's own exception type through unwrapped.
        Console.WriteLine(e.GetType().Name + ": " + e.Message);
    }
    PrintScreen();
}
// End of input is reported as losing focus, which gives the shop its save before the program
// exits.
shop.SendMessage("OnApplicationFocus", false);

void PrintScreen()
{
    Console.WriteLine("vodka " + click.vodka + ", workers " + click.slavs);
    Console.WriteLine(string.Join(" | ", shop.costDisplay.Select(cost => cost.text)));
    Console.WriteLine(shop.kickSpeedDisplay.text + " | " + shop.kickPowerDisplay.text + " | " + shop.SleepModeDisplay.text
        + (shop.kickSpeedButton.activeSelf ? " | speed button shown" : " | speed button hidden"));
    if (shop.uiPopup.activeSelf)
    {
        Console.WriteLine("popup: vodka while gone " + shop.vodkaWhileGone.text);
    }
    // Lists the names whose hint object is active.
    Console.WriteLine("hints: " + string.Join(" ", hintNames.Where((name, i) => tutorial.tutorialList[i].activeSelf))
        + " | particle plays " + shop.pat.plays);
}
