// Stand-in for the Tapjoy offers plug-in: each call is printed and kept in `calls`.
using System.Collections.Generic;
using UnityEngine;

public static class TapjoyPlugin {
	public static readonly List<string> calls = new List<string>();

	private static void Call(string call) {
		calls.Add(call);
		Debug.Log("TapjoyPlugin." + call);
	}

	public static void ShowOffers() { Call("ShowOffers"); }
	public static void GetTapPoints() { Call("GetTapPoints"); }
	public static void ActionComplete(string actionId) { Call("ActionComplete " + actionId); }
}
