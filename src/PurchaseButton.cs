/*
 * Coin-pack purchase button. It shows the pack size, starts a purchase when pressed, and listens
 * for purchase results while enabled. The isPurchasing flag blocks a second purchase until a
 * success or failure event arrives for this button's product id.
 */
using UnityEngine;

[RequireComponent(typeof(InputElement))]
public class PurchaseButton : MonoBehaviour {

	public MultiText costText;
	public MultiText amountText;
	public string typeAndroid;
	public string typeIOS;
	
	public InputElement inputElement
	{
		// Looked up on every access; RequireComponent keeps an InputElement on the object.
		get { return GetComponent<InputElement>(); }
	}

	public string type
	{
		get
		{
			return typeAndroid;
		}
	}

	private bool isPurchasing = false;
	
	void Start () {
		// The amount shown is the number of coins StaticManager assigns to this product id.
		amountText.SetText (StringExtensions.ThousandSeperate(StaticManager.CoinsForPurchase(new Purchase(type))));
		UpdateState();
	
	}
	
	
	void OnEnable()
	{
		inputElement.inputAction += HandleInputAction;
		PurchaseManager.OnProductPurchaseFailed += HandlePurchaseFailed;
		PurchaseManager.OnProductPurchaseSuccess += HandlePurchaseSuccess;
	}
	
	void HandleInputAction (InputElement element, InputElement.InputAction action, IInput input)
	{
		if (action != InputElement.InputAction.DOWN) return;

		GeekLog.LogWarning<PurchaseButton>("HandleInputAction() - isPurchasing: " + isPurchasing);

		// PurchaseProduct must return true for the button to enter the purchasing state; if it
		// returns false, nothing changes.
		if (isPurchasing == false && PurchaseManager.PurchaseProduct(new Purchase(type)))
		{
			costText.SetText("...");
			isPurchasing = true;
			
			RawplotItem rawplotItem = new RawplotItem();
			// Tracking is sent only when settings define a "PurchaseCoins" item, with the product
			// id in its first string parameter.
			if (GameSettings.instance.definition.GetRawplotItem(ref rawplotItem, "PurchaseCoins"))
			{
				rawplotItem.stringParamOne = type;
				Rawplot.Track(rawplotItem);
			}
		}
	}

	void EndPurchase(string message)
	{
		costText.SetText (message);
		isPurchasing = false;
	}
	
	void HandlePurchaseFailed (Purchase product)
	{
		// Events for other products are ignored, so several buttons can share the same events.
		if (product.id != type) return;
		GeekLog.LogWarning<PurchaseButton>("HandlePurchaseFailed()");
		// After a failure the text ends as "Buy now": EndPurchase clears isPurchasing, so
		// UpdateState overwrites the "..." message.
		EndPurchase("...");
		UpdateState();
	}

	void HandlePurchaseSuccess (Purchase product)
	{
		if (product.id != type) return;
		GeekLog.LogWarning<PurchaseButton>("HandlePurchaseSuccess()");
		EndPurchase ("Bought!");
		UpdateState();
	}

	void OnDisable()
	{
		inputElement.inputAction -= HandleInputAction;
		PurchaseManager.OnProductPurchaseFailed -= HandlePurchaseFailed;
		PurchaseManager.OnProductPurchaseSuccess -= HandlePurchaseSuccess;
	}

	void UpdateState ()
	{
		// Leaves the text alone while a purchase is pending.
		if (isPurchasing == false)
		{
			costText.SetText ("Buy now");
		}
	}
}
