// Stand-ins, not the plug-ins: ChartboostAndroid for the Chartboost ads, EtceteraAndroid for the
// e-mail composer. No network: each prints what a player would see.
using System.Collections.Generic;
using UnityEngine;

public static class ChartboostAndroid {
	internal static bool started;
	internal static HashSet<string> cached = new ();

	public static void init (string appId, string appSignature, bool testMode) => started = true;

	public static void setImpressionsUseActivities (bool useActivities) {}

	public static void cacheInterstitial (string location) {
		if (started)
			cached.Add (location);
	}

	// Showing uses up the cached one.
	public static void showInterstitial (string location) {
		if (cached.Remove (location))
			Host.Print ("Chartboost interstitial shown: " + location);
	}

	public static void showMoreApps () {
		if (started)
			Host.Print ("Chartboost more apps page shown");
	}
}

public static class EtceteraAndroid {
	public static void showEmailComposer (string toAddress, string subject, string text, bool isHTML) {
		Host.Print ("e-mail composer: to " + toAddress + ", subject \"" + subject + "\", body \"" + text + "\"");
	}
}
