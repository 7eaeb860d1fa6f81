// Stand-in for the Android in-app billing plug-in. It answers unpaid: each purchase ends in
// purchaseCancelledEvent (purchaseFailedEvent before init), unless a test's own call to
// SetNextPurchaseSucceeds() made the next one succeed. No key is made or checked. Answers are queued and
// raised by an IABAndroidManager object's next Update, as the plug-in's answers arrive as messages.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class IABAndroid {
	private static bool started;
	private static bool nextSucceeds;

	public static void init(string publicKey) {
		Debug.Log("IABAndroid.init");
		started = true;
	}

	public static void startCheckBillingAvailableRequest() {
		Debug.Log("IABAndroid.startCheckBillingAvailableRequest -> " + started);
		IABAndroidManager.Supported(started);
	}

	public static void purchaseProduct(string productId) {
		string answer = nextSucceeds ? "succeeded" : started ? "cancelled (not paid)" : "failed (billing not started)";
		Debug.Log("IABAndroid.purchaseProduct " + productId + " -> " + answer);
		if (nextSucceeds) IABAndroidManager.Succeeded(productId);
		else if (started) IABAndroidManager.Cancelled(answer);
		else IABAndroidManager.Failed(answer);
		nextSucceeds = false;
	}

	/// <summary>For a test only: the next purchase succeeds.</summary>
	public static void SetNextPurchaseSucceeds() {
		nextSucceeds = true;
	}
}

public class IABAndroidManager : MonoBehaviour {
	public static event Action<bool> billingSupportedEvent;
	public static event Action<string> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<string> purchaseCancelledEvent;

	private static readonly Queue<Action> pending = new Queue<Action>();

	internal static void Supported(bool supported) { pending.Enqueue(() => { if (billingSupportedEvent != null) billingSupportedEvent(supported); }); }
	internal static void Succeeded(string productId) { pending.Enqueue(() => { if (purchaseSucceededEvent != null) purchaseSucceededEvent(productId); }); }
	internal static void Failed(string error) { pending.Enqueue(() => { if (purchaseFailedEvent != null) purchaseFailedEvent(error); }); }
	internal static void Cancelled(string error) { pending.Enqueue(() => { if (purchaseCancelledEvent != null) purchaseCancelledEvent(error); }); }

	private void Update() {
		while (pending.Count > 0) pending.Dequeue()();
	}
}
