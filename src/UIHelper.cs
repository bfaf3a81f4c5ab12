/*
 * Provides a global instance, set in Awake, that enables or disables a button and fades its child
 * Text and Image content to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHelper : MonoBehaviour
{
	public static UIHelper Instance;

	public float ButtonDisabledAlphaContent;

	private void Awake()
	{
		Instance = this;
	}

	public void SetButtonInteraction(Button button, bool interactable)
	{
		button.interactable = interactable;

		// GetComponentsInChildren also searches the button's own object and skips inactive
		// children.
		var texts = button.GetComponentsInChildren<Text>();
		var images = button.GetComponentsInChildren<Image>();

		foreach (var text in texts)
		{
			// The targetGraphic is left alone; every other Text or Image keeps its RGB and gets
			// alpha 1 when interactable, or ButtonDisabledAlphaContent otherwise.
			if (button.targetGraphic != text)
			{
				text.color = ModifyButtonContentColor(text.color, interactable);
			}
		}

		foreach (var image in images)
		{
			if (button.targetGraphic != image)
			{
				image.color = ModifyButtonContentColor(image.color, interactable);
			}
		}
	}

	private Color ModifyButtonContentColor(Color color, bool interactable)
	{
		color.a = interactable ? 1f : ButtonDisabledAlphaContent;

		return color;
	}
}
