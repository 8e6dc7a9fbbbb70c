// Stand-in for the phone's share sheet: prints the text that would be shared with the screenshot.
using System;
using UnityEngine;

public class NativeShare : MonoBehaviour
{
    public static NativeShare Instance { get; set; }

    void Awake()
    {
        Instance = this;
    }

    public void ShareScreenshotWithText(string text)
    {
        Console.WriteLine("share {0}", text);
    }
}
