using UnityEngine;

/// <summary>
/// Keeps where a piece stands. mainControl writes startPos and startRot when the piece is placed,
/// aimed or edited, and sets Reset to send it back.
/// </summary>
public class resetPos : MonoBehaviour {
	public Vector3 startPos;
	public Quaternion startRot;
	public bool Reset;

	// Scene pieces, and pieces whose rotation nobody set, start from where they are.
	void Start () {
		startPos = transform.position;
		startRot = transform.rotation;
	}
	
	void Update () {
		if(Reset == true)
		{
			transform.position = startPos;
			transform.rotation = startRot;
			rigidbody.velocity = Vector3.zero;
			Reset = false;
		}
	}
}
