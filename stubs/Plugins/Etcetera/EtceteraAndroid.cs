// Stand-in for the Android "etcetera" plug-in: a web view shown is printed and kept in `shown`.
using System.Collections.Generic;
using UnityEngine;

public static class EtceteraAndroid {
	public static readonly List<string> shown = new List<string>();

	public static void showWebView(string title, string url) {
		shown.Add(title + " " + url);
		Debug.Log("EtceteraAndroid.showWebView " + title + " " + url);
	}
}
