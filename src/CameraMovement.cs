/*
 * Each frame sizes the orthographic camera to half the screen height over 100 and eases it 10%
 * toward the followed transform, plus a fixed offset.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour {

	public Transform follow;

	private Camera cam;

	void Start () {
		cam = GetComponent<Camera>();
	}

	// Update is called once per frame
	void Update () {
		cam.orthographicSize = Screen.height / 100f / 2f;
		if(follow)
		transform.position = Vector3.Lerp(transform.position, follow.position, 0.1f) +
			new Vector3(0f,0.08f,-10f);
	}
}
