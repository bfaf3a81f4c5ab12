using UnityEngine;

/// <summary>
/// Holds references only; Init does nothing.
/// </summary>
public class PlayersManager : MonoBehaviour {
    public Player[] AllPlayers;
    
	// Use this for initialization
	void Start () {
		
	}

    public void Init() {
        
    }

    // Update is called once per frame
    void Update () {
		
	}
}
