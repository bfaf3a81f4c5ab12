/*
 * Counts orbs toward levels, where LevelUps[i] is the number of orbs needed to leave level i. Gain
 * adds orbs and subtracts the target on a level-up, raising onLevelUp for each level gained and
 * onChanged once per call. ApplyModificator rescales the thresholds from a saved copy of the
 * originals, so repeated calls do not compound.
 */
using UnityEngine;
using UnityEngine.Events;

public class OrbsCollector : MonoBehaviour
{
    public int CurrentLevel;

    public int[] LevelUps;
    /// <summary>
    /// This stays null until the first ApplyModificator call, which fills it with the unmodified
    /// thresholds.
    /// </summary>
    private int[] SavedLevelUps;

    [Header("Runtime")]
    public int CurrentOrbsValue;

    public int TargetOrbsValue;
    public UnityEvent onChanged;
    public UnityEvent onLevelUp;

    private void Start()
    {
        UpdateTargetValue();
    }

    public void ApplyModificator(float mod)
    {
        var wasChanged = SavedLevelUps != null;

        if (!wasChanged)
        {
            SavedLevelUps = new int[LevelUps.Length];
        }

        for (int i = 0; i < LevelUps.Length; i++)
        {
            var origValue = wasChanged ? SavedLevelUps[i] : LevelUps[i];

            if (!wasChanged)
            {
                SavedLevelUps[i] = origValue;
            }

            // Values are rounded up. For example, an original 10 with mod 1.25 becomes 13, and a
            // later call with mod 2 gives 20 from the saved 10, not 26.
            LevelUps[i] = Mathf.CeilToInt(mod * origValue);
        }

        // Only the target changes. CurrentOrbsValue is kept, so it may now already be at or above
        // the new target.
        UpdateTargetValue();
    }

    public void Gain(int increase = 1)
    {
        CurrentOrbsValue += increase;

        bool controlEnd = true;
        while (CurrentOrbsValue >= TargetOrbsValue && controlEnd)
        {
            CurrentOrbsValue -= TargetOrbsValue;
            CurrentLevel += 1;

            UpdateTargetValue();
            onLevelUp.Invoke();
            // After a level-up, controlEnd is true only when the new target already exceeds the
            // remainder, so the loop body runs at most once per call. For example, with LevelUps
            // {3, 5}, level 0 and 2 orbs, Gain(7) gives 9, then 6 at level 1 with target 5. The
            // loop stops there, and the next Gain finishes the following level-up.
            controlEnd = TargetOrbsValue > CurrentOrbsValue && TargetOrbsValue > 0;
        }

        onChanged.Invoke();
    }

    private void UpdateTargetValue()
    {
        if (CurrentLevel < LevelUps.Length)
        {
            TargetOrbsValue = LevelUps[CurrentLevel];
        } else
        {
            // Past the last threshold the target becomes unreachable, so the level stops rising.
            TargetOrbsValue = int.MaxValue;
        }
    }
}
