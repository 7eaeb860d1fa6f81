/*
 * Shows the current coin score in a MultiText. Start subscribes to the static
 * ScoreHandler.scoreEvent and writes the score once. Each event rereads the score from
 * ScoreHandler rather than using the passed value, and OnDestroy unsubscribes.
 */
using UnityEngine;

public class TotalCoinsText : MonoBehaviour
{

    public MultiText text;

    public void Start()
    {
        ScoreHandler.scoreEvent += new ScoreHandler.OnScoreChange(HandleScoreHandlerscoreEvent);
        text.SetText(ScoreHandler.GetInstance().getScore(), 1);
    }

    public void OnDestroy()
    {
        ScoreHandler.scoreEvent -= new ScoreHandler.OnScoreChange(HandleScoreHandlerscoreEvent);
    }

    void HandleScoreHandlerscoreEvent(int score)
    {
        text.SetText(ScoreHandler.GetInstance().getScore(), 1);
    }
}
