/*
 * Holds multipliers and a start level that Player.ApplyModificator applies when a club is
 * equipped; every scale defaults to 1, which leaves the value unchanged.
 */
using UnityEngine;

public class PlayerModificator : MonoBehaviour {
    [Header("Global Player modificators")]
    public int StartLevel;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    [Header("Speed parameters")]
    public float MoveSpeedScale = 1f;
    public float RotationSpeedScale = 1f;

    [Header("Masses")]
    public float ClubMassScale = 1f;
    public float CharacterMassScale = 1f;

    [Header("Joint options")]
    public float JointSpringLimitScale = 1f;
    public float JointDamperLimitScale = 1f;

    [Header("Hand")]
    public float HandRotationForceScale = 1f;

    public float LevelUpScale = 1f;
}
