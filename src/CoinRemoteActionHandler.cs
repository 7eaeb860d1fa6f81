/*
 * Awards score for remote actions of type "coins". The payload is parsed as an integer and added
 * through ScoreHandler, and a payload that does not parse is ignored. The handler is subscribed
 * only while the component is enabled.
 */
using UnityEngine;

public class CoinRemoteActionHandler : MonoBehaviour
{
	
	
	void OnEnable()
	{
		RemoteActionManager.onRemoteAction += HandleRemoteActionManageronRemoteAction;
	}
	
	
	
	void HandleRemoteActionManageronRemoteAction (RemoteAction action)
	{
		
		if(action.type == "coins")
		{
			int count = 1;
			
			
			if(int.TryParse(action.payload, out count))
			{
				
				ScoreHandler.GetInstance().incrementScore(count);
				
				
				GeekLog.LogWarning<CoinRemoteActionHandler>("COINS AWARD FROM ACTION " + count);
				
			}
			
			
		}
		
		
		
	}
	
	
	
	
	
	void OnDisable()
	{
		
		RemoteActionManager.onRemoteAction -= HandleRemoteActionManageronRemoteAction;
		
	}	
}
