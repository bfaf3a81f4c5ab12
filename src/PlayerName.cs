/*
 * Shows a random nickname above a player and hides itself when that player is knocked out. Update
 * copies only x and z from FollowTo, so the label keeps its own height.
 */
using TMPro;
using UnityEngine;
using Random = UnityEngine.Random;

public class PlayerName : MonoBehaviour {
    public string Nickname;

    [Header("Injections")]
    public Player ParentPlayer;
    public Transform FollowTo;
    public TextMeshPro Text;

    // Use this for initialization
    void Start () {
        // A NicknamesGenerator must exist in the scene, since the result is used without a check.
        var name = FindObjectOfType<NicknamesGenerator>().GetRandom();
        SetUp(name);

        ParentPlayer.onKnockedOut.AddListener(Hide);
    }

    public void SetUp(string nickname) {
        Nickname = nickname;
        Text.text = Nickname;        
    }

    public void Hide(Player player = null) {
        gameObject.SetActive(false);
    }

    void Update() {
        var position = transform.position;
        position.x = FollowTo.transform.position.x;
        position.z = FollowTo.transform.position.z;
        transform.position = position;
    }
}
