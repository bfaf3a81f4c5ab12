/*
 * Computes match score from the finishing place and knockouts, and the score needed to leave a
 * rank, using values set in the Inspector.
 */
using System.Linq;
using UnityEngine;

public class ScoreManager : MonoBehaviour {
    [System.Serializable]
    public struct LevelUpParams
    {
        // less than
        public int IncludeRank;
        public int LevelUpScore;
    }

    public int[] PlacesScoreValue;
    public int KnockOutScoreValue;

    public LevelUpParams[] LevelUps;

    [Header("Runtime")]
    public int place;
    public int KnockOutNumber;
    public int HitNumber;
    public int BrokenNumber;

    /// <summary>
    /// Place is 1-based: with PlacesScoreValue {100, 50, 20}, place 2 gives 50, place 4 gives 0,
    /// and place 0 logs a warning and gives 0.
    /// </summary>
    public int GetPlaceScore()
    {
        if (place <= 0)
        {
            Debug.LogWarning("Place not setted");
            return 0;
        }
        if (place <= PlacesScoreValue.Length)
        {
            return PlacesScoreValue[place-1];
        }
        return 0; // outside the scope

    }

    public int GetTotalScore()
    {
        return GetPlaceScore() + KnockOutNumber * KnockOutScoreValue;
    }

    /// <summary>
    /// Treats LevelUps as ascending bands [previous IncludeRank, IncludeRank); ranks past every
    /// band get the last entry's score. Example: {(5,100),(10,200)} gives 100 for rank 3, 200 for
    /// rank 7 and 200 for rank 12.
    /// </summary>
    public int GetLevelUpScore(int rank)
    {
        int res = LevelUps.Last().LevelUpScore;
        int before = 0;
        for (int i = 0; i < LevelUps.Length; i++)
        {
            LevelUpParams val = LevelUps[i];
            if (rank < val.IncludeRank && rank >= before)
            {
                res = val.LevelUpScore;
            }
            before = val.IncludeRank;
        }
        return res;
    }

    public int GetKnockedOutTotalScore()
    {
        return KnockOutNumber * KnockOutScoreValue;
    }
}
