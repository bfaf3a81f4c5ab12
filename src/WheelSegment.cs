using UnityEngine;
using UnityEngine.UI;

public class WheelSegment : MonoBehaviour
{
	/// <summary>
	/// WheelManager writes the prize's coin count here at start.
	/// </summary>
	public Text Coins;

	// Start is called before the first frame update
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
}
