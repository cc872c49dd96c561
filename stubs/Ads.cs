// Plain stand-ins for the ad services: they only say that an ad was shown.
using System;
using UnityEngine;

public static class AdController
{
	public static bool startAdDisplayed;
	public static void showAds () => Console.WriteLine ("Ad shown");
}

public static class AdMediator
{
	// The exit interstitial, then the application quits.
	public static void showInterstitialExit ()
	{
		Console.WriteLine ("Exit ad shown");
		Application.Quit ();
	}
}
