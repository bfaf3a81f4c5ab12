using UnityEngine;

public class UIFollow : MonoBehaviour
{
    public RectTransform FollowTo;

    private RectTransform rect;

    // Start is called before the first frame update
    void Start()
    {
        rect = GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        // Copies world position every frame; FollowTo must be assigned before Update runs.
        rect.position = FollowTo.position;
    }
}
