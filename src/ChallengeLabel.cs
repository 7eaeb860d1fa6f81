using UnityEngine;
using GamenetAPI;

/// <summary>
/// One challenge row: whose ghost it is, its score (none for a ghost with no run) and the reward
/// text. pvp is set on rows of a player-versus-player game, facebookId on rows that invite a friend.
/// </summary>
public class ChallengeLabel : MonoBehaviour {

	public tk2dTextMesh usernameText;
	public tk2dTextMesh scoreText;
	public tk2dTextMesh rewardText;

	public Ghost ghost;
	public PvP pvp;
	public string facebookId;

	public void SetDetails(Ghost ghost, string reward)
	{
		this.ghost = ghost;
		usernameText.text = ghost.user.GetPresentableName();
		usernameText.Commit();
		scoreText.text = ghost.id == -1 ? string.Empty : GamenetOverlay.instance.extension.GetChallengeLabelPrefix() + StringExtensions.ThousandSeperate(ghost.rating);
		scoreText.Commit();
		rewardText.text = reward;
		rewardText.Commit();
	}
}
