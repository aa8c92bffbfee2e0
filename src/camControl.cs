/*
 * Runs a title screen: a Chartboost interstitial is requested once, then a black overlay fades out
 * and the start button appears. A click on a collider tagged Start after the fade removes the
 * title objects, switches rendering to Cam, enables its mainControl and destroys this object.
 * Meanwhile this camera orbits Desk.
 */
using UnityEngine;

public class camControl : MonoBehaviour {
public GameObject Desk;
public GameObject box;
public GameObject text;
public GameObject Cam;
public GameObject howText;
public GameObject HowTo;
public MeshRenderer fader;

private Color Fade;

public MeshRenderer StartButton;
public MeshRenderer StartText;
private	bool showed;

	// Use this for initialization
	void Start () {
		Fade = new Color(0.0f, 0.0f, 0.0f, 1.0f);
	}
	
	// Update is called once per frame
	void Update () {
	if (!showed)
	{
		ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
		showed = true;
	}

	if (Fade.a > 0.0f) {
		// Alpha starts at 1 and drops 0.2 per second, so the fade takes about five seconds; it can
		// overshoot below zero, hence the <= checks.
		Fade.a -= 0.2f * Time.deltaTime;
		fader.material.color = Fade;
	}
	if (Fade.a <= 0.0f) {
		StartButton.enabled = true;
		StartText.enabled = true;
	}
	if (Input.GetMouseButtonDown(0)) {
		Ray ray = camera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		Physics.Raycast(ray,out hit);
		if (hit.collider && hit.collider.tag == "Start" && Fade.a <= 0.0f) {
			Destroy(text);
			Destroy(box);
			Destroy(howText);
			Destroy(HowTo);
			camera.enabled = false;
			Cam.camera.enabled = true;
			Cam.GetComponent<mainControl>().enabled = true;
			Destroy(this.gameObject);
		}
	}
	}

	void FixedUpdate() {
		// Runs per physics step, so the orbit speed is 0.5 degrees per fixed step around the
		// vertical axis through Desk.
		transform.RotateAround(Desk.transform.position , Vector3.up , 0.5f);
	}
}
