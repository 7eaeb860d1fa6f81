/*
 * Requests the game list when opened and creates one text label per settings entry of each
 * returned game, stacked downward in a single column.
 */
using UnityEngine;
using GamenetAPI;

public class GamenetOverlayGameView : BaseGamenetView {
	
	public override void Opened()
	{
		base.Opened();
		
		client.HandleRequest<GameRequest, GameRequestResult>(new GameRequest(), HandleGameRequestResponce);
	}
	
	void HandleGameRequestResponce(GameRequest request, GameRequestResult result, RequestState state)
	{
		if (!isAlive)
		{
			return;
		}
		
		GameObject prefab = Resources.Load("GamenetGameLabel") as GameObject;
		
		// Counts labels across all games, so each settings entry gets the next slot.
		float i = 0;
		
		
		for (int a = 0; a < result.games.Count; a++)
		{
			for(int b = 0; b < result.games[a].settings.Count; b++)
			{
				GameObject go = GameObject.Instantiate(prefab) as GameObject;
				
				go.transform.parent = transform;
				go.transform.localScale = new Vector3(1, 1, 1);
				// Each label sits 0.2 below the previous one. For example, the third label (i = 2)
				// goes to y -0.2.
				go.transform.localPosition = new Vector3(-0.55f, 0.2f - 0.2f * i, -0.5f);
				
				tk2dTextMesh textmesh = go.GetComponent<ThreeSlice>().content.GetComponent<tk2dTextMesh>();
				
				textmesh.text = result.games[a].settings[b].title;
				textmesh.Commit();
				
				i++;
			}
		}
	}
}
