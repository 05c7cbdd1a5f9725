// Stand-in for the ad plug-in's AdlibTestScript, which can't be had here: no ad network is reached;
// ShowAD prints that an ad was shown.
using System;
using UnityEngine;

public class AdlibTestScript : MonoBehaviour
{
	public static AdlibTestScript g_Adlib;

	void Awake() { g_Adlib = this; }

	public void ShowAD() { Console.WriteLine("ad: shown"); }
}
