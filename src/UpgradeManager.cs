/*
 * Runs the upgrade shop of a clicker game. At start it loads prices and stats from PlayerPrefs.
 * Purchase handlers spend click.vodka on speed, power, sleep-time and slav upgrades, and each
 * change is saved straight back. Idle earnings are credited by CheckTime, which compares the saved
 * sleep timestamp with now; OnApplicationFocus writes that timestamp when focus is lost and calls
 * CheckTime when it returns. The cost list is indexed 0 slav, 1 speed, 2 sleep, 3 power, so it and
 * costDisplay must hold at least four entries.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.SimpleAndroidNotifications;
using System.Collections.Generic;
using System.Collections;

public class UpgradeManager : MonoBehaviour
{
    public ClickScript click;
    public DanceScript ds;
    private bool alreadyPlay;
    public ParticleSystem pat;
    public List<int> cost;
    private int slavs = 1;
    /// <summary>
    /// Number of slavs bought per purchase; GetInput sets it from typed text and ChangeValue resets
    /// it to 1.
    /// </summary>
    private int repeat = 1;
    public Text[] costDisplay;
    public Text kickSpeedDisplay;
    public Text kickPowerDisplay;
    public Text SleepModeDisplay;
    /// <summary>
    /// Seconds taken off ds.danceSpeed by each speed upgrade.
    /// </summary>
    public float kickSpeed = 0.07f;
    public GameObject kickSpeedButton;
    /// <summary>
    /// Hours of idle credit, reread from PlayerPrefs on every CheckTime; totalSleep is the
    /// in-memory copy that the sleep upgrade raises.
    /// </summary>
    private int sleepTime;
    private int totalSleep;

    public GameObject uiPopup;
    public Text vodkaWhileGone;

    private int afterUpdate;

    // Grab the current time.
    private System.DateTime currentDate;
    private System.DateTime oldDate;

    public bool spaceTrue;

    void Start()
    {
        // Saved prices override the Inspector values; cost[0] is not saved here, so the slav price
        // comes from the list or from spaceTrue.
        cost[1] = PlayerPrefs.GetInt("Cost 1", cost[1]);
        cost[2] = PlayerPrefs.GetInt("Cost 2", cost[2]);
        cost[3] = PlayerPrefs.GetInt("Cost 3", cost[3]);
        if (spaceTrue)
        {
            cost[0] = 1;
        }
        ds.danceSpeed = PlayerPrefs.GetFloat("DanceSpeed", ds.danceSpeed);
        click.kickPerClick = PlayerPrefs.GetInt("ClickPower", click.kickPerClick);
        totalSleep = PlayerPrefs.GetInt("sleepSeconds", totalSleep);
        click.maxKicks = PlayerPrefs.GetInt("ClickMax", click.maxKicks);

        afterUpdate = PlayerPrefs.GetInt("After Update", 0);

        //update for this version
        if (afterUpdate == 0 && click.maxKicks > 10)
        {
            // Rebuilds maxKicks from 10 by applying the power-upgrade growth once per point of
            // power: with kickPerClick 3 it goes 10 → 11 → 12 → 13 (10.6, 11.7 and 12.8 rounded).
            click.maxKicks = 10;
            for (var i = 0; i < click.kickPerClick; i++)
            {
                click.maxKicks = Mathf.RoundToInt(click.maxKicks * 1.1f - 0.40f);
            }
            PlayerPrefs.SetInt("ClickMax", click.maxKicks);
            if(click.maxKicks > 20)
            {
                // Power above 12 is rescaled to 2 per point, e.g. old power 15 becomes 12 + 3×2 =
                // 18; power at or below 12 is set to 12.
                int oldPower = click.kickPerClick;
                click.kickPerClick = 12;
                for (var i = 0; i < oldPower - 12; i++)
                {
                    click.kickPerClick += 2;
                }
                kickPowerDisplay.text = "POWER:   " + click.kickPerClick.ToString() + " P";
                PlayerPrefs.SetInt("ClickPower", click.kickPerClick);
                PlayerPrefs.SetInt("After Update", 1);
            }
        }
        // Set whether or not the block above ran, so the migration runs at most once for a saved
        // game.
        PlayerPrefs.SetInt("After Update", 1);

        for (int i = 0; i < costDisplay.Length; i++)
        {
            costDisplay[i].text = "Cost: " + CurrencyConverter.Instance.GetCurrencyIntoString(cost[i]);
        }

        kickSpeedDisplay.text = "SPEED:    " + ds.danceSpeed.ToString("F2") + " sEC";
        kickPowerDisplay.text = "POWER:   " + click.kickPerClick.ToString() + " P";
        SleepModeDisplay.text = "TIME:        " + totalSleep.ToString() + " hoUrs";

        // CheckTime credits time away since the last saved timestamp; CheckKick switches the speed
        // UI to its maxed state if speed is already below 0.1.
        CheckTime();
        CheckKick();

    }

    private void CheckTime()
    {
        sleepTime = PlayerPrefs.GetInt("sleepSeconds", 0);

        currentDate = System.DateTime.Now;
        // With no saved timestamp the default is now, so a first run sees zero elapsed time.
        long temp = System.Convert.ToInt64(PlayerPrefs.GetString("sysStringSleep", currentDate.ToBinary().ToString()));
        System.DateTime oldDate = System.DateTime.FromBinary(temp);
        // The time away is credited once: the next check counts from now.
        PlayerPrefs.SetString("sysStringSleep", currentDate.ToBinary().ToString());

        System.TimeSpan difference = currentDate.Subtract(oldDate);
        // sleepTime 0 means no sleep upgrade was bought, and nothing is credited.
        if (sleepTime != 0)
        {
            // Time away is capped at sleepTime hours. E.g. sleepTime 2, danceSpeed 0.5,
            // kickPerClick 3, maxKicks 10: 7200 s / 0.5 = 14400 clicks, ×3 = 43200 kicks, /10 =
            // 4320 vodka.
            if (difference.TotalHours >= sleepTime)
            {
                int seconds = 3600 * sleepTime;
                int clickAmount = Mathf.RoundToInt(seconds / ds.danceSpeed);
                int kicks = clickAmount * click.kickPerClick;
                int vodkaEarned = kicks / click.maxKicks;

                if (vodkaEarned > 0)
                {
                    click.vodka = vodkaEarned + click.vodka;
                    uiPopup.SetActive(true);
                    vodkaWhileGone.text = vodkaEarned.ToString();
                }
            }
            else
            {
                // Shorter absences use the real elapsed seconds; integer division drops partial
                // vodka, and the popup shows only for gains over 100.
                float seconds = (float)difference.TotalSeconds;
                int clickAmount = Mathf.RoundToInt(seconds / ds.danceSpeed);
                int kicks = clickAmount * click.kickPerClick;
                int vodkaEarned = kicks / click.maxKicks;

                if (vodkaEarned > 0)
                {
                    click.vodka = vodkaEarned + click.vodka;
                    if (vodkaEarned > 100)
                    {
                        uiPopup.SetActive(true);
                        vodkaWhileGone.text = CurrencyConverter.Instance.GetCurrencyIntoString(vodkaEarned);
                    }
                }
            }
        }
    }

    void OnApplicationFocus(bool focus)
    {
        if (!focus)
        {
            // Saves the balance and the leave time so CheckTime can measure the absence.
            PlayerPrefs.SetInt("TotalVodka", click.vodka);
            PlayerPrefs.SetString("sysStringSleep", System.DateTime.Now.ToBinary().ToString());
            
        }
        else if(focus)
        {
            CheckTime();
        }
    }

    //method is called when kick speed upgrade is purchased
    public void PurchaseKickUpgrade()
    {
        // Speed can only be lowered while above 0.1; at exactly 0.1 neither branch runs.
        if (ds.danceSpeed > .1f)
        {
            if (click.vodka >= cost[1])
            {
                click.vodka -= cost[1];
                ds.danceSpeed -= kickSpeed;
                // Each purchase grows the price by 1.64× minus 2, e.g. 100 → 162.
                cost[1] = Mathf.RoundToInt(cost[1] * 1.64f - 2);
                kickSpeedDisplay.text = "SPEED:    " + ds.danceSpeed.ToString("F2") + " sEC";
                costDisplay[1].text = "Cost: " + CurrencyConverter.Instance.GetCurrencyIntoString(cost[1]);

                ds.CancleDance();
                ds.StartDance();

                PlayerPrefs.SetFloat("DanceSpeed", ds.danceSpeed);
                PlayerPrefs.SetInt("Cost 1", cost[1]);
            }
        }
        else if(ds.danceSpeed < .1f)
        {
            // Once below 0.1, a press only swaps the UI into its maxed state.
            CheckKick();
        }
    }

    private void CheckKick()
    {
        if (ds.danceSpeed < .1f)
        {
            kickSpeedDisplay.text = "SPEED:   FAST BOI";
            costDisplay[1].text = "MAX BOOST";
            kickSpeedButton.SetActive(false);
        }
    }

    public void PurchasePowerUpgrade()
    {
        if (click.vodka >= cost[3])
        {
            click.vodka -= cost[3];
            // Past 20 max kicks each upgrade adds 3 power instead of 1, the same threshold Start
            // uses when rescaling.
            if (click.maxKicks > 20)
            {
                click.kickPerClick += 3;
            }
            else
            {
                click.kickPerClick++;
            }
            // maxKicks grows about 10% per upgrade, e.g. 20 → 21.56 → 22; the price grows 1.73×
            // minus 1, e.g. 100 → 172.
            click.maxKicks = Mathf.RoundToInt(click.maxKicks * 1.1f - 0.44f);
            cost[3] = Mathf.RoundToInt(cost[3] * 1.73f - 1);
            PlayerPrefs.SetInt("ClickPower", click.kickPerClick);
            PlayerPrefs.SetInt("ClickMax", click.maxKicks);
            PlayerPrefs.SetInt("Cost 3", cost[3]);
            kickPowerDisplay.text = "POWER:   " + click.kickPerClick.ToString() + " P";
            costDisplay[3].text = "Cost: " + CurrencyConverter.Instance.GetCurrencyIntoString(cost[3]);

        }
    }

    public void PurchaseSleepUpgrade()
    {
        if (click.vodka >= cost[2])
        {
            click.vodka -= cost[2];
            // Price grows 1.82×, e.g. 100 → 182; the extra hour counts from the next CheckTime,
            // which rereads the saved value.
            cost[2] = Mathf.RoundToInt(cost[2] * 1.82f);
            totalSleep++;
            PlayerPrefs.SetInt("sleepSeconds", totalSleep);
            PlayerPrefs.SetInt("Cost 2", cost[2]);
            SleepModeDisplay.text = "TIME:        " + totalSleep.ToString() + " hoUrs";
            costDisplay[2].text = "Cost: " + CurrencyConverter.Instance.GetCurrencyIntoString(cost[2]);
        }
    }

    public void PurchasedSlav()
    {
        // Price scales with the quantity in repeat; in spaceTrue mode each slav costs 1.
        int price = cost[0] * repeat;

        if (spaceTrue)
        {
            price = repeat;
        }

        if (click.vodka >= price)
        {
            click.vodka -= price;
            slavs += repeat;
            click.AddSlav(repeat);
            // SpawnPat runs to its first yield before alreadyPlay is set, so this purchase's burst
            // starts; a purchase made while an earlier burst is still playing finds the flag true
            // and plays nothing.
            StartCoroutine(SpawnPat());
            alreadyPlay = true;
        }
    }

    public void GetInput(string amount)
    {
        // A null string leaves the previous quantity in place.
        if (amount != null)
        {
            // Empty or non-numeric text counts as 0.
            int.TryParse(amount, out repeat);
        }

        int price = 0;

        if (!spaceTrue)
        {
            // The shown price uses a fixed 2 per slav rather than cost[0].
            price = repeat * 2;
        }
        else
        {
            price = repeat;
        }

        costDisplay[0].text = "Cost: " + CurrencyConverter.Instance.GetCurrencyIntoString(price);
    }

    public void ChangeValue()
    {
        // Restores a single-slav purchase and its displayed price.
        repeat = 1;

        int price = 2;

        if (spaceTrue)
        {
            price = 1;
        }

        costDisplay[0].text = "Cost: " + CurrencyConverter.Instance.GetCurrencyIntoString(price);

    }

    private IEnumerator SpawnPat()
    {
        if (!alreadyPlay)
        {
            // At most 160 particle bursts play, 0.1 s apart, so one purchase animates for up to 16
            // seconds.
            if (repeat >= 160)
            {
                for (int i = 0; i < 160; i++)
                {
                    pat.Play();
                    yield return new WaitForSeconds(0.1f);
                }
            }
            else
            {
                for (int i = 0; i < repeat; i++)
                {
                    pat.Play();
                    yield return new WaitForSeconds(0.1f);
                }
            }
        }
        // Cleared on every exit so the next purchase can play.
        alreadyPlay = false;
    }
}
