using UnityEngine;
using GamenetAPI;

/// <summary>
/// One leaderboard row: rank, name and score. facebookID is set only on rows that invite a friend.
/// </summary>
public class LeaderboardLabel : MonoBehaviour {

	public tk2dTextMesh rankText;
	public tk2dTextMesh usernameText;
	public tk2dTextMesh scoreText;

	public string facebookID;

	public void SetDetails(Score score)
	{
		rankText.text = StringExtensions.ThousandSeperate(score.rank);
		rankText.Commit();
		usernameText.text = score.user.GetPresentableName();
		usernameText.Commit();
		scoreText.text = StringExtensions.ThousandSeperate(score.score);
		scoreText.Commit();
	}
}
