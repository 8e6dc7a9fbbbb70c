// Stand-in for AdMob: the banner "loads" one second of game time after the manager starts and
// raises the bottom bar; an interstitial is only printed.
using System;
using System.Collections;
using UnityEngine;

public class AdmobManager : MonoBehaviour
{
    public static AdmobManager Instance { get; set; }

    void Awake()
    {
        Instance = this;
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(1);
        Console.WriteLine("ad banner loaded");
        InGameScreen.Instance.SetBottomByAd(true);
    }

    public void ShowInterstitial()
    {
        Console.WriteLine("ad interstitial shown");
    }
}
