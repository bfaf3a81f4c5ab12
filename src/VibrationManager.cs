/*
 * Maps named game events to iOS haptic feedback types and forwards them to iOSHapticFeedback only
 * while vibration is enabled. That flag starts on and is changed through UpdateSetting.
 */
using UnityEngine;
using UnityEngine.UI;

public class VibrationManager : MonoBehaviour
{
	private bool isVibrationEnabled = true;
	
	public void UpdateSetting(bool value)
	{
		isVibrationEnabled = value;
	}

	/// <summary>
	/// Every public event method routes through here, so the enabled check covers all of them.
	/// Several events share one feedback type: ImpactLight, ImpactMedium and Success are each used
	/// twice.
	/// </summary>
	private void Vibrate(iOSHapticFeedback.iOSFeedbackType vibrationType)
	{
		if (isVibrationEnabled)
		{
			iOSHapticFeedback.Instance.Trigger(vibrationType);
		}
	}
	
	public void OnReviveShown()
	{
		Vibrate(iOSHapticFeedback.iOSFeedbackType.Failure);
	}
	
	public void OnOrbCollected()
	{
		Vibrate(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
	}
	
	public void OnFirstPlaced()
	{
		Vibrate(iOSHapticFeedback.iOSFeedbackType.Success);
	}
	
	public void OnPlayerHit()
	{
		Vibrate(iOSHapticFeedback.iOSFeedbackType.ImpactMedium);
	}
	
	public void OnPlayerHitted()
	{
		Vibrate(iOSHapticFeedback.iOSFeedbackType.ImpactHeavy);
	}
	
	public void AnimationTick()
	{
		Vibrate(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
	}
	
	public void OnPlayerDestructedEnvironment()
	{
		Vibrate(iOSHapticFeedback.iOSFeedbackType.ImpactMedium);
	}

	public void AnimationFinished()
	{
		Vibrate(iOSHapticFeedback.iOSFeedbackType.Success);
	}
}
