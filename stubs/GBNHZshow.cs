// Stand-in for the ad service GBNHZshow: t counts seconds on the engine's clock, and ShowNow logs
// and counts the ad that it would show.
using UnityEngine;

public class GBNHZshow
{
    public static GBNHZshow Instance { get; } = new GBNHZshow();
    public int shown;

    public float t => Time.realtimeSinceStartup;

    public void ShowNow()
    {
        shown++;
        Debug.Log("ad " + shown);
    }
}
