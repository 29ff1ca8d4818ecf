using UnityEngine;

/// <summary>
/// The crew's kicks: each full maxKicks kicks give one vodka, the rest carries over. Holds the
/// vodka and the workers, loaded from PlayerPrefs before the shop starts.
/// </summary>
public class ClickScript : MonoBehaviour
{
    public int vodka;
    public int kickPerClick = 1;
    public int maxKicks = 10;
    public int slavs = 1;
    private int kicks;

    void Awake()
    {
        vodka = PlayerPrefs.GetInt("TotalVodka", vodka);
        slavs = PlayerPrefs.GetInt("Slavs", slavs);
    }

    public void Click()
    {
        kicks += kickPerClick;
        vodka += kicks / maxKicks;
        kicks %= maxKicks;
    }

    public void AddSlav(int amount)
    {
        slavs += amount;
        PlayerPrefs.SetInt("Slavs", slavs);
    }
}
