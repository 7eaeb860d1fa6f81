/*
 * Maps coin-pack enum values to store product ids, each ending in the build's ipaSuffix.
 */
using UnityEngine; 

public static class IAPManager {

	public enum IAP{
		NONE = 0,
		ONE_HUNDRED_THOUSAND_COINS = 100000,
		THREE_HUNDRED_THOUSAND_COINS = 300000,
		FIVE_HUNDRED_THOUSAND_COINS = 500000,
		ONE_MILLION_COINS = 1000000,
	
	}
	
	public static string[] GetIAPList()
	{
		// One slot per enum value, NONE included, filled in the order GetValues returns them,
		// which is ascending by value.
		string[] products = new string[System.Enum.GetValues(typeof(IAP)).Length];
		var i = 0;
		
		foreach (IAP type in System.Enum.GetValues(typeof(IAP)))
		{
			products[i++] = GetIAP(type);
		}
		return products;
	}
	
	public static string GetIAP(IAP type)
	{
		// A value with no matching branch, such as NONE, leaves the id empty, so only the suffix
		// is returned.
		string iap = string.Empty;
		if (type == IAP.ONE_HUNDRED_THOUSAND_COINS)
		{
			iap = "100000Coins";
		}
		else if (type == IAP.THREE_HUNDRED_THOUSAND_COINS)
		{
			iap = "200000Coins";
		}
		else if (type == IAP.FIVE_HUNDRED_THOUSAND_COINS)
		{
			iap = "500000Coins";
		}
		else if (type == IAP.ONE_MILLION_COINS)
		{
			iap = "1000000Coins";
		}
		
		return iap + GameSettings.instance.buildSettings.ipaSuffix;
	}
}
