// Stand-in for the Chartboost ad plug-in: each "more apps" page shown is printed and kept in `shown`.
using System.Collections.Generic;
using UnityEngine;

public static class ChartBoostAndroid {
	public static readonly List<string> shown = new List<string>();

	public static void showMoreApps() {
		shown.Add("showMoreApps");
		Debug.Log("ChartBoostAndroid.showMoreApps");
	}
}
