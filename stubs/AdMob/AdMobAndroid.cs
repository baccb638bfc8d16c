// Stand-in for the AdMob Android plug-in, an ad service: it shows no ads, it prints and records
// the banner that the scripts ask for.
using System;

public enum AdMobAndroidAd { Banner_320x50, Banner_768x90 }

public static class AdMobAndroid
{
	/// <summary>The banner asked for, as "TYPE at X,Y"; null when there is none.</summary>
	public static string Banner { get; private set; }

	public static void init(string publisherId) { Console.WriteLine("AdMob init " + publisherId); }

	public static float getScreenDensity() { return 1; }

	public static void createBanner(AdMobAndroidAd type, float x, float y)
	{
		Banner = type + " at " + x + "," + y;
		Console.WriteLine("AdMob banner " + Banner);
	}

	public static void destroyBanner()
	{
		Banner = null;
		Console.WriteLine("AdMob banner destroyed");
	}
}
