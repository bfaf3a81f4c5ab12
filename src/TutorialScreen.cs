/*
 * Starts the countdown, then switches the game to gameplay state once the countdown's total time
 * has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialScreen : MonoBehaviour
{
	public StartCountdown Countdown;

	public void Show()
	{
		Countdown.Show();

		float showTime = Countdown.GetTotalTime();

		StartCoroutine(StartGameplayWithDelay(showTime));
	}

	private IEnumerator StartGameplayWithDelay(float delay)
	{
		// WaitForSeconds uses scaled time, so a zero time scale holds back the switch.
		yield return new WaitForSeconds(delay);
		
		GameManager.Instance.SetState(GameManager.GameState.Gameplay);
	}
}
