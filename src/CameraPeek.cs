/*
 * Shifts the camera sideways with the horizontal axis and forward by that axis's magnitude,
 * holding its height at 1.
 */
using UnityEngine;

public class CameraPeek : MonoBehaviour {
	public float peekAmount = 1.5f;
	public float zoomAmount = 1;

	void Update() {
		transform.position = new Vector3(peekAmount * Input.GetAxis("Horizontal"), 1, zoomAmount * Mathf.Abs(Input.GetAxis("Horizontal")));
	}
}
