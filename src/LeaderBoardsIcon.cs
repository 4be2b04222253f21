using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the player's leaderboard score: the hearts (pies sold) that SaveLoadController reports.
/// </summary>
public class LeaderBoardsIcon : MonoBehaviour
{
    public Text ScoreText;

    void Start()
    {
        UpdateUserScore();
    }

    public void UpdateUserScore()
    {
        ScoreText.text = SaveLoadController.GetPiesSoldCount().ToString();
    }
}
