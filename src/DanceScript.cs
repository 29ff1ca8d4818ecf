using UnityEngine;

/// <summary>
/// The crew's dance: a beat every danceSpeed seconds, each beat one click of the ClickScript.
/// </summary>
public class DanceScript : MonoBehaviour
{
    public float danceSpeed = 0.5f;
    public ClickScript click;

    void Start()
    {
        StartDance();
    }

    public void StartDance()
    {
        InvokeRepeating("Beat", danceSpeed, danceSpeed);
    }

    public void CancleDance()
    {
        CancelInvoke("Beat");
    }

    void Beat()
    {
        click.Click();
    }
}
