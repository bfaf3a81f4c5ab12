/*
 * Writes GameManager's alive count and the current player's frags into two UI texts on each
 * UpdateText call.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayersCounter : MonoBehaviour {
    [Header("Injections")]
    public Text AliveText;
    public Text DeadText;

    public void UpdateText () {
        int alive = GameManager.Instance.GetAliveLeft();

        AliveText.text = alive.ToString();
        DeadText.text = GameManager.Instance.CurrentPlayerFrags.ToString();
    }
}
