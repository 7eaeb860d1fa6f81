/*
 * Button for one tier of a health, damage or coin multiplier upgrade. A tier counts as bought once
 * the stored multiplier reaches its multi value. It can be bought only after previousUpgrade, if
 * one is set, has been bought. Update refreshes the labels and enabled state each frame from these
 * checks. A press spends coins through ScoreHandler and stores the new multiplier.
 */
using UnityEngine;

[RequireComponent(typeof(InputElement))]

public class UpgradeButton : MonoBehaviour {

	public InputElement element;
	public UpgradeType type;
	public float multi;
	public UpgradeButton previousUpgrade;
	public RawplotButton rawPlotTracking;
	public Notification notification;

	public DefaultInt cost;

	public MultiText costText;
	public MultiText valueText;

	void Reset()
	{
		// Reset runs in the editor when the component is added or reset, and fills in element
		// automatically.
		element = GetComponent<InputElement>();
	}

	public bool IsInlocked()
	{
		switch (type)
		{
			// A tier counts as bought when the stored multiplier is at least its value, so buying
			// a higher tier also marks the lower tiers as bought.
			case UpgradeType.COINS: if (Player.coinMulti >= multi) return true; break;
			case UpgradeType.DAMAGE: if (Player.damageMulti >= multi) return true; break;
			case UpgradeType.HEALTH: if (Player.healthMutli >= multi) return true; break;
		}
		return false;
	}

	void Update () 
	{
		// Shows the bonus as a percentage: a multi of 1.25 gives "+25".
		valueText.SetText("+" + Mathf.FloorToInt((multi - 1) * 100));

		if (IsInlocked())
		{
			costText.SetText ("Bought!");
			element.enabled = false;
			rawPlotTracking.enabled = false;
		}
		else if (CanUnlock())
		{
			costText.SetText (StringExtensions.ThousandSeperate((int)cost) + " Coins");
			element.enabled = true;

			// Tracking is enabled only when the player can afford the cost.
			if (IsInlocked() == false && CanUnlock() && ScoreHandler.GetInstance().getScore() >= (int)cost)
			{
				rawPlotTracking.enabled = true;
			}
			else
			{
				rawPlotTracking.enabled = false;
			}
		}
		else 
		{
			costText.SetText ("Locked");
			element.enabled = false;
		}

	}

	private bool CanUnlock()
	{
		return previousUpgrade == null || previousUpgrade.IsInlocked () == true;
	}

	void OnEnable()
	{
		element.inputAction += HandleElementinputAction;
	}

	void HandleElementinputAction(InputElement element, InputElement.InputAction action, IInput input)
	{
		if (action != InputElement.InputAction.DOWN) return;
		
		if (!IsInlocked() && CanUnlock())
		{
			if (ScoreHandler.GetInstance().getScore() >= (int)cost)
			{
				// The cost is taken before the multiplier is stored. A press without enough coins
				// shows a notification offering the shop instead.
				ScoreHandler.GetInstance().incrementScore(-(int)cost);
				switch (type)
				{
					case UpgradeType.COINS: Player.coinMulti.current = multi; break;
					case UpgradeType.DAMAGE: Player.damageMulti.current = multi; break;
					case UpgradeType.HEALTH: Player.healthMutli.current = multi; break;
				}
			}
			else
			{
				notification.Show("Unlock Upgrade", "Need "+ StringExtensions.ThousandSeperate((int)cost) +" Coins^Visit the shop?", true);
			}
		}
	}

	void OnDisable()
	{
		element.inputAction -= HandleElementinputAction;
	}

	public enum UpgradeType
	{
		HEALTH, DAMAGE, COINS
	}
}
