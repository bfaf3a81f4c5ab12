/*
 * Shows the rank a locked map requires and fills the bar with overall progress from rank 1 toward
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class RestrictionComponent : MonoBehaviour {
    public string LockedText;
    public Text LockedField;

    ProgressBar bar;

    void Awake () {
        bar = GetComponent<ProgressBar>();
    }

    public void SetUp(MapManager.MapConfig lockedMap) {
        int rank = GameManager.Instance.SaveManager.GetRank();
        LockedField.text = string.Format(LockedText, lockedMap.RankRequired.ToString());
        // Rank 3 with half of its progress done and a requirement of 5 gives (3 - 1 + 0.5) / 4 =
        // 0.625.
        float progress = (rank - 1 + GameManager.Instance.GetRankProgress()) / (lockedMap.RankRequired - 1);
        bar.UpdateProgress(progress);
    }
}
