using UnityEngine;
using GamenetAPI;

/// <summary>
/// The local user's player-versus-player games, one row each with the opponent's ghost and the
/// game's reward text; tapping a row plays that game.
/// </summary>
public class GamenetOverlayPvPView : GamenetOverlayChallengeView {

	protected override void Load()
	{
		client.HandleRequest<PvPListRequest, PvPListRequestResult>(new PvPListRequest(), HandlePvPListRequest);
	}

	void HandlePvPListRequest(PvPListRequest request, PvPListRequestResult result, RequestState state)
	{
		if (!isAlive)
		{
			return;
		}
		foreach (PvP pvp in result.games)
		{
			ChallengeLabel label = AddRow();
			label.SetDetails(pvp.theirGhost, overlay.extension.PvPReward(pvp));
			label.pvp = pvp;
		}
		ShowResult(state, result.games.Count, "No games yet");
	}

	protected override void Play(ChallengeLabel label)
	{
		overlay.extension.PlayPvP(label.pvp);
	}
}
