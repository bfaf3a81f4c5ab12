using System.Collections.Generic;
using UnityEngine;

public class PlayerBond : MonoBehaviour {
    public int SegmentNumber;
    
    [Header("Injections")]
    public GameObject SegmentPrefab;
    public Transform From;
    public Transform To;

    List<GameObject> segments = new List<GameObject>();

    // Use this for initialization
    void Start () {
        for(int i = 0; i < SegmentNumber; ++i) {
            var obj = Instantiate(SegmentPrefab, transform);
            segments.Add(obj);
        }
    }
	
    void Update () {
        var position = From.position;
        var target = To.position;
        for(int i = 0; i < SegmentNumber; ++i) {
            // Spreads segments evenly from From to To with both ends included. A single segment sits
            // at From.
            segments[i].transform.position = Vector3.Lerp(position, target, (float)i / Mathf.Max(1, SegmentNumber - 1));
        }
    }
}
