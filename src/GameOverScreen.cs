/*
 * Fills the results screen from the finished match's score, banks the match total into the saved
 * rank score and starts the animations from the place line. Show reads the rank bar's starting
 * progress before it writes the save, so GetRankProgress called afterwards gives the bar's new end
 * point. On a rank-up the bar runs to full and the new rank's progress is passed on as the next
 * stage. Continue shows the fullscreen ad and resets the scene to Title only when the ad flow
 * calls back.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The results screen: place, score rows that count up, and the match score banked into the rank
/// progress, with a rank-up shown on the rank bar.
/// </summary>
public class GameOverScreen : MonoBehaviour
{
    public int RankFlyItems = 5;

    [Header("Injections")]
    public Text PlaceText;
    public StatsLineUI PlaceLine;
    public StatsLineUI KnockOutsLine;
    public RankComponent Rank;
    public FlyAnimation RankFly;
    public Button ContinueButton;

    private void Start()
    {
        ContinueButton.onClick.AddListener(Continue);
    }

    public void Show()
    {
        var score = GameManager.Instance.Score;
        var save = GameManager.Instance.SaveManager;

        PlaceText.text = score.place.ToString();

        PlaceLine.ReplaceInTitle(score.place.ToString());
        PlaceLine.PrepareValue(score.GetPlaceScore());
        KnockOutsLine.ReplaceInTitle(score.KnockOutNumber.ToString());
        KnockOutsLine.PrepareValue(score.GetKnockedOutTotalScore());

        int rank = save.GetRank();
        int levelUpScore = score.GetLevelUpScore(rank);
        float lastProgress = GameManager.Instance.GetRankProgress();
        int rankScore = save.GetRankScore() + score.GetTotalScore();

        Rank.DiffSource = RankFly;
        Rank.SetRank(rank);

        // A rank-up keeps the remainder as progress toward the next rank.
        if (rankScore >= levelUpScore)
        {
            // Example: a saved 80 plus a match total of 50 gives 130, which against a level-up
            // score of 100 adds one rank and keeps 30. The subtraction runs once, so one call to
            // Show adds at most one rank.
            rankScore -= levelUpScore;
            save.AddRank();
            save.SetRankScore(rankScore);
            Rank.SetProgress(lastProgress, 1);
            Rank.SetNextDiffProgress(GameManager.Instance.GetRankProgress());
        }
        else
        {
            save.SetRankScore(rankScore);
            Rank.SetProgress(lastProgress, GameManager.Instance.GetRankProgress());
        }

        RankFly.Prepare(RankFlyItems);
        PlaceLine.AddSyncStart(KnockOutsLine);
        PlaceLine.AddSyncStart(RankFly);
        PlaceLine.Animate(null);
    }

    private void Continue()
    {
        GameGlobal.Instance.ShowFullscreenAdAfterMatch(ReturnToTitle);
    }

    private void ReturnToTitle()
    {
        GameManager.Instance.ResetScene(GameManager.GameState.Title);
    }
}
