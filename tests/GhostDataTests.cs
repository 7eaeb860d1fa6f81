/*
 * A logged-in run with a player kill, a scenery kill and a death uploads one ghost; played back
 * from its JSON to time 100, it must give those three events in order with rising scores, and its
 * final score must equal the run's score, the stored rating and the header's.
 */
using System.Collections.Generic;
using System.Linq;
using GamenetAPI;
using UnityEngine;
using Xunit;

/// <summary>A run's ghost recording, uploaded at death, played back from its JSON.</summary>
public class GhostDataTests : Online
{
	[Fact]
	public void UploadedRunPlaysBack()
	{
		Account("me");
		LogIn("me");
		GameWindow game = StartRun();
		AiCarAhead(game, 30).ApplyDamage(1000, game.playerDamage);
		Wait(1);
		AiCarAhead(game, 30).ApplyDamage(1000, Find<KillerScenery>());
		game.playerDamage.ApplyDamage(1000, null);
		Wait(Frame);
		GamenetServer.StoredGhost stored = Server.ghosts.Single();
		var player = new TimedGhostPlayer<DeathRiderGhostEvent, DeathRiderGhostHeader>();
		var seen = new List<DeathRiderGhostEvent>();
		player.OnEvent += seen.Add;
		player.Load(stored.data);
		player.Update(100);
		Assert.Equal(new[] { DeathRiderGhostEvent.MessageType.CarKill, DeathRiderGhostEvent.MessageType.SceneryKill, DeathRiderGhostEvent.MessageType.Death }, seen.Select(e => e.messageType));
		Assert.True(seen[0].score >= 500 && seen[1].score >= seen[0].score + 250);
		Assert.Equal(game.currentScore, stored.ghost.rating);
		Assert.Equal(stored.ghost.rating, seen[2].score);
		Assert.Equal(stored.ghost.rating, player.header.finalScore);
	}
}
