// Stand-ins for the ad service, the dynamic advert and the phone's share sheet, which can't be
// had here: each prints what it would show or send.
using System;

public enum AVAdPositionConfiguration { eAdConfigTopCenter }

public class AVAdMobManager {
	public static AVAdMobManager Instance = new AVAdMobManager();
	bool interstitialsCreated;

	public void SetBannerConfiguration(AVAdPositionConfiguration position) { Console.WriteLine("[ad] banner at " + position); }
	public void ShowBanner() { Console.WriteLine("[ad] banner shown"); }
	public void CreateAdMobInterstitials() {
		interstitialsCreated = true;
		Console.WriteLine("[ad] interstitials created");
	}
	// Ready once created.
	public bool IsAdMobInterstitialReady() { return interstitialsCreated; }
	public void ShowAbMobIntersitial() { Console.WriteLine("[ad] interstitial shown"); }
}

public static class AVAndroidInterface {
	public static void sendTextMessage(string message) { Console.WriteLine("[share] " + message); }
}

public static class DynamicAds {
	public static void refreshAdvert() { Console.WriteLine("[ad] dynamic advert refreshed"); }
}
