using UnityEngine;

public class Rolling : MonoBehaviour {
    public Vector3 Direction = Vector3.right;
    public float RotationSpeed;

	// Update is called once per frame
	void Update () {
        // Multiplying by targetFrameRate makes RotationSpeed mean degrees per frame at the target
        // frame rate. At the default target of -1 the rotation reverses.
        transform.Rotate(Direction, RotationSpeed * Time.deltaTime * Application.targetFrameRate);
    }
}
