/*
 * Shows the saved rank and progress, and animates a diff bar from old to new progress in step with
 * a FlyAnimation's progress01. SetNextDiffProgress reserves a level-up: when the diff reaches 1,
 * the shown rank goes up, the main bar empties, onLevelUp fires, and the diff continues into the
 * next level. Once progress01 is exactly 1, the source is dropped and animation stops.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RankComponent : MonoBehaviour {
    public Text CurrentLevelText;
    public Text NextLevelText;

    public UnityEvent onLevelUp;

    ProgressBar bar;
    public FlyAnimation DiffSource;

    float progress;
    float targetDiffProgress;
    float targetNextDiffProgress;

    int shownRank;
    bool reservedLevelUp = false;

    void Awake () {
        bar = GetComponent<ProgressBar>();
    }

    public static void UpdateAll() {
        // Refreshes every RankComponent in the scene from the saved rank and progress.
        foreach(var rankComponent in FindObjectsOfType<RankComponent>()) {
            rankComponent.SetCurrentRankProgress();
        }
    }

    public void SetCurrentRankProgress() {
        int rank = GameManager.Instance.SaveManager.GetRank();
        SetRank(rank);
        SetProgress(GameManager.Instance.GetRankProgress(), 0);
    }

    public void SetRank(int rank) {
        shownRank = rank;
        SetRankText(CurrentLevelText, rank);
        SetRankText(NextLevelText, rank + 1);
    }

    void SetRankText(Text text, int level) {
        if(text != null) {
            text.text = level.ToString();
        }
    }

    // Update is called once per frame
    void Update () {
        if(DiffSource == null) return;
        // Interpolates by the fly progress: with progress 0.4, target 0.8 and progress01 0.5, the
        // diff is 0.6.
        float diff = progress + DiffSource.progress01 * (targetDiffProgress - progress);
        if(diff >= 1) {
            if(reservedLevelUp) {
                SetRank(shownRank + 1);
                bar.UpdateProgress(0);
                reservedLevelUp = false;
                onLevelUp.Invoke();
            }
            // From here the diff measures progress in the next level, even when no level-up was
            // reserved.
            diff = DiffSource.progress01 * targetNextDiffProgress;
        }
        bar.UpdateDiffProgress(diff);

        if(DiffSource.progress01 == 1) {
            DiffSource = null;
        }
	}

    public void SetProgress(float lastProgress, float newProgress) {
        progress = lastProgress;
        bar.UpdateProgress(lastProgress);

        // With a fly animation set, the diff bar starts at the old value and Update animates it;
        // otherwise it jumps to the new value.
        if(DiffSource != null) { // delay
            targetDiffProgress = newProgress;
            bar.UpdateDiffProgress(lastProgress);
        } else bar.UpdateDiffProgress(newProgress);
    }

    public void SetNextDiffProgress(float nextProgress) {
        targetNextDiffProgress = nextProgress;
        reservedLevelUp = true;
    }
}
