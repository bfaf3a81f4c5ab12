using UnityEngine;

/// <summary>
/// Tells MapManager whether to step the bot difficulty, from the average of the last saved match
/// places. Nothing changes until PlacesNumber places are saved.
/// </summary>
public class AdaptiveDifficulty : MonoBehaviour
{
    public int PlacesNumber = 3;
    public float IncreaseAveragePlace = 1.5f;
    public float DecreaseAveragePlace = 3.5f;

    public bool IsNeedToIncrease()
    {
        float average;
        return GetAveragePlace(out average) && average <= IncreaseAveragePlace;
    }

    public bool IsNeedToDecrease()
    {
        float average;
        return GetAveragePlace(out average) && average >= DecreaseAveragePlace;
    }

    private bool GetAveragePlace(out float average)
    {
        average = 0;
        var places = GameManager.Instance.SaveManager.GetLastMatchPlaces();
        if (places.Count < PlacesNumber || PlacesNumber <= 0)
        {
            return false;
        }

        for (int i = places.Count - PlacesNumber; i < places.Count; i++)
        {
            average += places[i];
        }
        average /= PlacesNumber;
        return true;
    }
}
