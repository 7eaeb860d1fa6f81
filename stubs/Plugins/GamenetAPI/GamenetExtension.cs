// Stand-in for the online service's game extension base (namespace GamenetAPI): the hooks a game overrides
// to reward, start and describe challenges; these defaults do nothing and allow everything.
namespace GamenetAPI {
	public class GamenetExtension {
		public virtual void OnLoginStateChanged(GamenetClientAPI.LoginChangeState state) { }
		public virtual void GhostComplete(Ghost ghost, bool didWin) { }
		public virtual void PvPComplete(PvP pvp, bool didWin) { }
		public virtual void PlayGhost(Ghost ghost) { }
		public virtual void PlayPvP(PvP pvp) { }
		public virtual void AdvertClicked(Advert advert) { }
		public virtual string GhostReward(Ghost ghost) { return string.Empty; }
		public virtual string PvPReward(PvP pvp) { return string.Empty; }

		public virtual bool IsEnabled(out string reason) {
			reason = string.Empty;
			return true;
		}

		public virtual bool FacebookEnabled() { return true; }
		public virtual bool AllowGuests() { return true; }
		public virtual int GetWorldChallengeRating() { return 0; }
		public virtual string GetFacebookIntroText() { return string.Empty; }
		public virtual string GetWelcomeIntroText() { return string.Empty; }
		public virtual string GetChallengeLabelPrefix() { return string.Empty; }
	}
}
