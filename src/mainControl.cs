/*
 * Runs a touch-driven building scene. A menu of sprite buttons, each hit-tested through its own
 * BoxCollider, chooses which prefab to clone or which mode to enter. Touches are raycast into the
 * scene to place and aim clones, move or rotate a picked item, push a domino, or set off an
 * explosion, and two joysticks fly the camera. Update tests a set of shared mode flags (menu,
 * pickItem, editing, pushing, flyinCam, pickZoom, zoomed, justZoomed) in a fixed order each frame,
 * so one touch can pass through several blocks in the same frame. Start must run first to cache
 * the TV position, the star sprites and the rotations. A star count saved in PlayerPrefs goes up
 * once when the camera first comes within 15 units of the TV.
 */
using UnityEngine;
using ChartboostSDK;

public class mainControl : MonoBehaviour {
	
	/// <summary>
	/// Prefabs set in the inspector; the one held in selected is cloned where a touch lands.
	/// </summary>
	public GameObject Domino;
	public GameObject Book;
	public GameObject Pencil;
	public GameObject Pivot;
	public GameObject Thin;
	/// <summary>
	/// Last clone placed; a one-finger drag re-aims it until camera, edit or launch mode clears it.
	/// </summary>
	private GameObject currentItem;
	/// <summary>
	/// Rotation for new clones, set in Start to -90 degrees about X.
	/// </summary>
	private Quaternion standing;
	/// <summary>
	/// Set in Start to -180 degrees about Y, and used instead of standing only for Pivot clones.
	/// </summary>
	private Quaternion pivRot;
	private bool Dropped;
	/// <summary>
	/// True while the menu bar is open; the placement block needs it false and the button block
	/// needs it true.
	/// </summary>
	private bool menu;
	/// <summary>
	/// Prefab to clone on tap; null turns placement off. Camera, edit and launch modes set it to
	/// null.
	/// </summary>
	private GameObject selected;
	/// <summary>
	/// Seconds between the TV prompt and the star reveal; it counts down from 2 once and is never
	/// reset.
	/// </summary>
	private float addstarTimer = 2f;
	// Use this for initialization
	void Start () {
		// Cached once, so Update measures distance to where the TV stood at startup.
		TV = GameObject.FindGameObjectWithTag("Tele").transform.position;
		// Defaults to 0 the first time, when the key has never been saved.
		Stars = PlayerPrefs.GetInt("Stars", 0);
		// Stars from PlayerPrefs counts the sprites to show. It can pass the number of objects
		// tagged "Star", so AddStars stops at the end of this array.
		Starz = GameObject.FindGameObjectsWithTag("Star");
		// Swatch color captured at startup; the color cycle in the dColorBox handler starts from
		// it and returns to it.
		defaultColor = dColor.materials[0].color;
		standing = Quaternion.identity;
		pivRot = Quaternion.identity;
		editRot = Quaternion.identity;
		// Placement and edit rotations share the -90 X tilt; the drag handler forces X back to -90
		// after re-aiming a clone.
		standing.eulerAngles = new Vector3(-90f, 0f, 0f);
		editRot.eulerAngles = new Vector3(-90f, 0f, 0f);
		pivRot.eulerAngles = new Vector3(0f, -180f, 0f);
		// With Domino preselected, the first tap on the scene places a domino.
		selected = Domino;
		dColor.materials[0].color = defaultColor;
		// Opaque black; FixedUpdate lowers its alpha once the reset handler enables Fader.
		fadeMe = Color.black;
		fadeMe.a = 1f;
		AddStars();
	}
	
	void FixedUpdate () {
		// Alpha drops by 0.1 per second, so it goes from 1 to 0 in about 10 seconds. It is then
		// put back to 1 and Fader is turned off, so the next reset starts fully opaque.
		if(Fader.enabled == true)
		{
			fadeMe.a -= .1f * Time.deltaTime;
			Fader.materials[0].color = fadeMe;
			if(fadeMe.a <= 0f)
			{
				Fader.materials[0].color = Color.black;
				fadeMe.a = 1f;
				Fader.enabled = false;
			}
		}
		// Each stick axis past ±0.7 adds 0.1 units of local movement or 1 degree of yaw per fixed
		// step. The left stick strafes and moves forward or back, the right stick yaws and moves
		// up or down, and several axes can act in one step.
		if(flyinCam == true)
		{
			float lJoyPX = lJoy.GetComponent<Joystick>().position.x;
			// The left stick's y axis drives forward motion, not height.
			float lJoyPZ = lJoy.GetComponent<Joystick>().position.y;
			float rJoyPX = rJoy.GetComponent<Joystick>().position.x;
			float rJoyPY = rJoy.GetComponent<Joystick>().position.y;
			if(lJoyPX >= .7f)
			{
				transform.Translate(Vector3.right * .1f);
			}
			if(lJoyPZ >= .7f)
			{
				transform.Translate(Vector3.forward * .1f);
			}
			if(rJoyPX <= -.7f)
			{
				transform.Rotate(new Vector3(0, -1, 0));
			}
			if(rJoyPX >= .7f)
			{
				transform.Rotate(new Vector3(0, 1, 0));
			}
			if(rJoyPY >= .7f)
			{
				transform.Translate(Vector3.up * .1f);
			}
			if(rJoyPY <= -.7f)
			{
				transform.Translate(Vector3.up * -.1f);
			}
			if(lJoyPX <= -.7f)
			{
				transform.Translate(Vector3.right * -.1f);
			}
			if(lJoyPZ <= -.7f)
			{
				transform.Translate(Vector3.forward * -.1f);
			}
		}
		
	}
	
	/// <summary>
	/// Shows the first Stars star sprites, or all of them when Stars is more.
	/// </summary>
	void AddStars()
	{
		// Stops at whichever is smaller; with Stars 5 and 3 star objects, all 3 are shown and the
		// loop ends.
		for(int i = 0; i < Stars && i < Starz.Length; i++)
		{
			if(Starz[i].GetComponent<SpriteRenderer>().enabled == false)
			{
				Starz[i].GetComponent<SpriteRenderer>().enabled = true;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Latched by tvPrompt, so this runs once per instance: an interstitial ad is shown, and
		// the new count is saved at once, before the sprites update.
		if(tvPrompt == false && Vector3.Distance(transform.position, TV) < 15)
		{
			Chartboost.showInterstitial(CBLocation.MainMenu);
			tvPrompt = true;
			Stars++;
			PlayerPrefs.SetInt("Stars", Stars);
		}
		// The timer runs only after the prompt and stops once it is no longer positive, so this
		// AddStars call happens a single time, 2 seconds later.
		if(tvPrompt == true && addstarTimer > 0f)
		{
			addstarTimer -= 1f * Time.deltaTime;
			if(addstarTimer <= 0f)
			{
				AddStars();
			}
		}
		// Keeps the zoomed view at 25 degrees. While the menu is open, 60 is kept; after the menu
		// closes, 25 returns because zoomed is still true.
		if(zoomed == true && menu == false)
		{
			if(camera.fieldOfView != 25f)
			{
				camera.fieldOfView = 25f;
			}
		}
		// Escape while zoomed opens the same menu state as tapping the Menu-tagged object below;
		// zoomed is left true. Keep the two blocks matching.
		if(Input.GetKeyDown(KeyCode.Escape) && zoomed == true)
		{
				camera.fieldOfView = 60f;
				menu = true;
				twoFingers.enabled = false;
				pushing = false;
				Zoom.enabled = false;
				ZoomBox.enabled = false;
				bar.enabled = true;
				Cam.enabled = true;
				camBox.enabled = true;
				Edit.enabled = true;
				editBox.enabled = true;
				Dom.enabled = true;
				domBox.enabled = true;
				box1.enabled = true;
				box2.enabled = true;
				box3.enabled = true;
				box4.enabled = true;
				dColor.enabled = true;
				dColorBox.enabled = true;
				pickItem = false;
				editing = null;
				flyinCam = false;
				which.text = "";
				Launch.enabled = true;
				launchBox.enabled = true;
				Can.enabled = false;
				canBox.enabled = false;
				Bomb.enabled = false;
				bombBox.enabled = false;
				Reset.enabled = true;
				resetBox.enabled = true;
				Clear.enabled = true;
				clearBox.enabled = true;
				lJoy.guiTexture.enabled = false;
				lJoy.GetComponent<Joystick>().enabled = false;
				rJoy.guiTexture.enabled = false;
				rJoy.GetComponent<Joystick>().enabled = false;
		}
		// Runs before the placement block. On the tap that picks the zoom point, justZoomed is
		// set, the placement check at the later step sees it and skips spawning, and then it is
		// cleared. The rotation is saved in before so camera mode can undo it.
		if(pickZoom == true)
		{
			if(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
			{
				Ray ray = camera.ScreenPointToRay(Input.GetTouch(0).position);
				RaycastHit hit;
				Physics.Raycast(ray, out hit);
				if(hit.collider)
				{
					before = transform.rotation;
					transform.LookAt(hit.point);
					camera.fieldOfView = 25f;
					zoomed = true;
					pickZoom = false;
					justZoomed = true;
				}
			}
		}
		// Only a Domino-tagged hit takes the force of 4 along the camera's forward at the hit
		// point, which ends push mode; other taps are ignored and push mode stays on.
		if(pushing == true)
		{
				if(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
				{
					Ray ray = camera.ScreenPointToRay(Input.GetTouch(0).position);
					RaycastHit hit;
					Physics.Raycast(ray, out hit);
					if(hit.collider)
					{
						if(hit.collider.tag == "Domino")
						{
							hit.collider.rigidbody.AddForceAtPosition(transform.forward * 4f, hit.point);
							which.text = "";
							pushing = false;
						}
					}
				}
		}
		// Active while an item is picked. Taps here, drags and two-finger holds apply to that
		// item.
		if(editing != null)
		{
			if(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
			{
				Ray ray = camera.ScreenPointToRay(Input.GetTouch(0).position);
				RaycastHit hit;
				Physics.Raycast(ray, out hit);
				if(hit.collider)
				{
					if(hit.collider == bombBox)
					{
						menu = false;
						Zoom.enabled = true;
						ZoomBox.enabled = true;
						bar.enabled = false;
						box1.enabled = false;
						box2.enabled = false;
						box3.enabled = false;
						box4.enabled = false;
						Dom.enabled = false;
						twoFingers.enabled = false;
						Edit.enabled = false;
						editBox.enabled = false;
						Clear.enabled = false;
						clearBox.enabled = false;
						dColor.enabled = false;
						dColorBox.enabled = false;
						Reset.enabled = false;
						resetBox.enabled = false;
						domBox.enabled = false;
						Launch.enabled = false;
						launchBox.enabled = false;
						Cam.enabled = false;
						camBox.enabled = false;
						lJoy.guiTexture.enabled = false;
						lJoy.GetComponent<Joystick>().enabled = false;
						rJoy.guiTexture.enabled = false;
						rJoy.GetComponent<Joystick>().enabled = false;
						Rigidbody[] items = Object.FindObjectsOfType(typeof(Rigidbody)) as Rigidbody[];
						foreach(Rigidbody item in items){
							// Impulse of radius 100 from the picked item, with upward modifier 1.
							// Mass above 0.8 gets 10 and below gets 3, so a mass of exactly 0.8
							// gets neither. editing stays set, so each further bombBox tap
							// explodes again.
							if(item.mass > .8f)
							{
								item.AddExplosionForce(10f, editing.transform.position, 100, 1f, ForceMode.Impulse);
							}
							if(item.mass < .8f)
							{
								item.AddExplosionForce(3f, editing.transform.position, 100, 1f, ForceMode.Impulse);
							}
						}
						AudioSource.PlayClipAtPoint(Boom, transform.position);
					}
					if(hit.collider == canBox)
					{
						// Destroy takes effect at the end of the frame, so editing is set to null
						// right away and the mode goes back to "Which Item?" picking.
						Destroy(editing);
						editing = null;
						menu = false;
						Zoom.enabled = true;
						ZoomBox.enabled = true;
						bar.enabled = false;
						box1.enabled = false;
						box2.enabled = false;
						box3.enabled = false;
						box4.enabled = false;
						Dom.enabled = false;
						Edit.enabled = false;
						twoFingers.enabled = false;
						editBox.enabled = false;
						Clear.enabled = false;
						clearBox.enabled = false;
						dColor.enabled = false;
						dColorBox.enabled = false;
						Reset.enabled = false;
						resetBox.enabled = false;
						Bomb.enabled = false;
						bombBox.enabled = false;
						domBox.enabled = false;
						Launch.enabled = false;
						launchBox.enabled = false;
						Cam.enabled = false;
						camBox.enabled = false;
						which.text = "Which Item?";
						pickItem = true;
						lJoy.guiTexture.enabled = false;
						lJoy.GetComponent<Joystick>().enabled = false;
						rJoy.guiTexture.enabled = false;
						rJoy.GetComponent<Joystick>().enabled = false;
						currentItem = null;
						selected = null;
					}
				}
			}
			// Moves the item to where the drag ray lands, skipping menu, domino, "Set" and its own
			// collider so it doesn't climb onto itself. The spot is stored as the reset position.
			if(Input.touchCount == 1)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Moved)
				{
					Ray ray = camera.ScreenPointToRay(Input.GetTouch(0).position);
					RaycastHit hit;
					Physics.Raycast(ray, out hit);
					if(hit.collider)
					{
						if(hit.collider.tag != "Menu" && hit.collider.tag != "Domino" && hit.collider.tag != "Set" && hit.collider != editing.collider)
						{
							editing.transform.position = hit.point;
							editing.GetComponent<resetPos>().startPos = editing.transform.position;
						}
					}
				}
			}
			// Turns 5 degrees about local Z each frame while two fingers are down (about 300
			// degrees a second at 60 fps), and stores the result as the reset rotation.
			if(Input.touchCount == 2)
			{
				editing.transform.Rotate(new Vector3(0f, 0f, 5f));
				editing.GetComponent<resetPos>().startRot = editing.transform.rotation;
			}
		}
			// Placement, picking and the Zoom and Menu taps all need the menu closed and exactly
			// one touch.
			if(Input.touchCount == 1 && menu == false)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Began)
				{
					Ray ray = camera.ScreenPointToRay(Input.GetTouch(0).position);
					RaycastHit hit;
					Physics.Raycast(ray, out hit);
					if(hit.collider)
					{
						if(pickItem == true)
						{
							// Solid, Menu, Zoom, Table and Pivot tags can't be picked. The picked
							// object's tag is shown as the prompt, and the rotate hint and the Can
							// and Bomb buttons are turned on.
							if(hit.collider.tag != "Solid" && hit.collider.tag != "Menu" && hit.collider.tag != "Zoom" && hit.collider.tag != "Table" && hit.collider.tag != "Pivot")
							{
								editing = hit.collider.gameObject;
								which.text = editing.tag;
								twoFingers.enabled = true;
								Can.enabled = true;
								canBox.enabled = true;
								Bomb.enabled = true;
								bombBox.enabled = true;
								pickItem = false;
							}
						}
						// In pick mode selected is null, so the tap that picks an item spawns
						// nothing. Placement is also off while flying, pushing, or on the tap that
						// set the zoom.
						if(selected != null && flyinCam == false && pushing == false && justZoomed == false)
						{
							if(hit.collider.tag != "Menu" && hit.collider.tag != "Zoom")
							{
								currentItem = (GameObject) Instantiate(selected, hit.point, standing);
								if(currentItem.tag == "Domino")
								{
									// New dominoes copy the swatch color as it is at that moment;
									// changing the swatch later leaves placed ones unchanged.
									currentItem.renderer.materials[0].color = dColor.materials[0].color;
								}
								// Clones without resetPos are still placed, but have no stored
								// reset position.
								if(currentItem.GetComponent<resetPos>())
								{
									currentItem.GetComponent<resetPos>().startPos = currentItem.transform.position;
								}
								if(selected == Pivot)
								{
									currentItem.transform.rotation = pivRot;
								}
							}
						}
						// Cleared after the placement check, so only the zoom tap itself is
						// swallowed.
						if(justZoomed == true)
						{
							justZoomed = false;
						}
						// Works only before zooming; once zoomed, leaving the zoom goes through
						// camera mode, which restores before and 60 degrees. Flying and the
						// joysticks are turned off.
						if(hit.collider.tag == "Zoom" && zoomed == false && pickZoom == false)
						{
							which.text = "Zoom Where?";
							pickZoom = true;
							lJoy.guiTexture.enabled = false;
							lJoy.GetComponent<Joystick>().enabled = false;
							rJoy.guiTexture.enabled = false;
							rJoy.GetComponent<Joystick>().enabled = false;
							flyinCam = false;
						}
						// Opens the menu and stops pushing, picking, editing and flying, so a
						// pending launch push is dropped.
						if(hit.collider.tag == "Menu")
						{
							menu = true;
							twoFingers.enabled = false;
							pushing = false;
							Zoom.enabled = false;
							ZoomBox.enabled = false;
							bar.enabled = true;
							Cam.enabled = true;
							camBox.enabled = true;
							Edit.enabled = true;
							editBox.enabled = true;
							Dom.enabled = true;
							domBox.enabled = true;
							box1.enabled = true;
							box2.enabled = true;
							box3.enabled = true;
							box4.enabled = true;
							dColor.enabled = true;
							dColorBox.enabled = true;
							pickItem = false;
							editing = null;
							flyinCam = false;
							which.text = "";
							Launch.enabled = true;
							launchBox.enabled = true;
							Can.enabled = false;
							canBox.enabled = false;
							Bomb.enabled = false;
							bombBox.enabled = false;
							Reset.enabled = true;
							resetBox.enabled = true;
							Clear.enabled = true;
							clearBox.enabled = true;
							lJoy.guiTexture.enabled = false;
							lJoy.GetComponent<Joystick>().enabled = false;
							rJoy.guiTexture.enabled = false;
							rJoy.GetComponent<Joystick>().enabled = false;
						}
					}
				}
				// Dragging re-aims the last clone toward the finger; it excludes the same tags as
				// the item drag, plus the clone's own collider.
				if(Input.GetTouch(0).phase == TouchPhase.Moved && menu == false && flyinCam == false && pushing == false)
				{
					Ray ray = camera.ScreenPointToRay(Input.GetTouch(0).position);
					RaycastHit hit;
					Physics.Raycast(ray, out hit);
					if(hit.collider && currentItem != null)
					{	
						if(hit.collider.tag != "Menu" && hit.collider.tag != "Domino" && hit.collider.tag != "Set" && hit.collider != currentItem.collider)
						{
							// The target is taken at the clone's own height, so LookAt only turns
							// it about Y. The next lines then restore the -90 X tilt and store the
							// rotation for reset.
							currentItem.transform.LookAt(new Vector3(hit.point.x, currentItem.transform.position.y, hit.point.z));	
							editRot = currentItem.transform.rotation;
							editRot.eulerAngles = new Vector3(-90f, editRot.eulerAngles.y, editRot.eulerAngles.z);
							currentItem.transform.rotation = editRot;
							if(currentItem.GetComponent<resetPos>())
							{
								currentItem.GetComponent<resetPos>().startRot = editRot;
							}
						}
					}
				}
			}
		// Menu buttons, compared by collider reference. Each handler except the color swatch
		// closes the menu and shows the Zoom button.
		if(menu == true && Input.touchCount == 1)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Began)
			{
				Ray ray = camera.ScreenPointToRay(Input.GetTouch(0).position);
				RaycastHit hit;
				Physics.Raycast(ray, out hit);
				if(hit.collider)
				{
					// box1 to box4 choose Book, Pencil, Pivot and Thin, and domBox chooses Domino.
					// They only change selected, leaving currentItem as it was.
					if(hit.collider == box1)
					{
						menu = false;
						Zoom.enabled = true;
						ZoomBox.enabled = true;
						bar.enabled = false;
						box1.enabled = false;
						box2.enabled = false;
						box3.enabled = false;
						box4.enabled = false;
						Reset.enabled = false;
						resetBox.enabled = false;
						dColor.enabled = false;
						dColorBox.enabled = false;
						Dom.enabled = false;
						domBox.enabled = false;
						Launch.enabled = false;
						launchBox.enabled = false;
						Cam.enabled = false;
						camBox.enabled = false;
						Bomb.enabled = false;
						bombBox.enabled = false;
						Clear.enabled = false;
						clearBox.enabled = false;
						Edit.enabled = false;
						editBox.enabled = false;
						selected = Book;
					}
				
					if(hit.collider == box2)
					{
						menu = false;
						Zoom.enabled = true;
						ZoomBox.enabled = true;
						bar.enabled = false;
						box1.enabled = false;
						box2.enabled = false;
						box3.enabled = false;
						box4.enabled = false;
						Reset.enabled = false;
						resetBox.enabled = false;
						dColor.enabled = false;
						dColorBox.enabled = false;
						Bomb.enabled = false;
						bombBox.enabled = false;
						Launch.enabled = false;
						launchBox.enabled = false;
						Dom.enabled = false;
						domBox.enabled = false;
						Clear.enabled = false;
						clearBox.enabled = false;
						Edit.enabled = false;
						editBox.enabled = false;
						Cam.enabled = false;
						camBox.enabled = false;
						selected = Pencil;
					}
					if(hit.collider == box3)
					{
						menu = false;
						Zoom.enabled = true;
						ZoomBox.enabled = true;
						bar.enabled = false;
						box1.enabled = false;
						box2.enabled = false;
						box3.enabled = false;
						box4.enabled = false;
						Reset.enabled = false;
						resetBox.enabled = false;
						Launch.enabled = false;
						launchBox.enabled = false;
						Bomb.enabled = false;
						bombBox.enabled = false;
						dColor.enabled = false;
						dColorBox.enabled = false;
						Dom.enabled = false;
						domBox.enabled = false;
						Clear.enabled = false;
						clearBox.enabled = false;
						Edit.enabled = false;
						editBox.enabled = false;
						Cam.enabled = false;
						camBox.enabled = false;
						selected = Pivot;
					}
					if(hit.collider == box4)
					{
						menu = false;
						Zoom.enabled = true;
						ZoomBox.enabled = true;
						bar.enabled = false;
						box1.enabled = false;
						box2.enabled = false;
						box3.enabled = false;
						box4.enabled = false;
						Launch.enabled = false;
						launchBox.enabled = false;
						Clear.enabled = false;
						clearBox.enabled = false;
						Edit.enabled = false;
						editBox.enabled = false;
						Reset.enabled = false;
						resetBox.enabled = false;
						dColor.enabled = false;
						dColorBox.enabled = false;
						Bomb.enabled = false;
						bombBox.enabled = false;
						Dom.enabled = false;
						domBox.enabled = false;
						Cam.enabled = false;
						camBox.enabled = false;
						selected = Thin;
					}
					if(hit.collider == domBox)
					{
						menu = false;
						Zoom.enabled = true;
						ZoomBox.enabled = true;
						bar.enabled = false;
						box1.enabled = false;
						box2.enabled = false;
						box3.enabled = false;
						box4.enabled = false;
						Dom.enabled = false;
						dColor.enabled = false;
						dColorBox.enabled = false;
						Launch.enabled = false;
						launchBox.enabled = false;
						Reset.enabled = false;
						resetBox.enabled = false;
						Bomb.enabled = false;
						bombBox.enabled = false;
						Clear.enabled = false;
						clearBox.enabled = false;
						Edit.enabled = false;
						editBox.enabled = false;
						domBox.enabled = false;
						Cam.enabled = false;
						camBox.enabled = false;
						selected = Domino;
					}
					// Flying mode clears the selection so taps don't place anything. If zoomed, it
					// restores the rotation saved in before and 60 degrees.
					if(hit.collider == camBox)
					{
						menu = false;
						Zoom.enabled = true;
						ZoomBox.enabled = true;
						bar.enabled = false;
						box1.enabled = false;
						box2.enabled = false;
						box3.enabled = false;
						box4.enabled = false;
						Dom.enabled = false;
						Clear.enabled = false;
						clearBox.enabled = false;
						Bomb.enabled = false;
						bombBox.enabled = false;
						Launch.enabled = false;
						launchBox.enabled = false;
						Reset.enabled = false;
						resetBox.enabled = false;
						Edit.enabled = false;
						editBox.enabled = false;
						domBox.enabled = false;
						dColor.enabled = false;
						dColorBox.enabled = false;
						Cam.enabled = false;
						camBox.enabled = false;
						flyinCam = true;
						lJoy.guiTexture.enabled = true;
						lJoy.GetComponent<Joystick>().enabled = true;
						rJoy.guiTexture.enabled = true;
						rJoy.GetComponent<Joystick>().enabled = true;
						currentItem = null;
						selected = null;
						if(zoomed == true)
						{
							which.text = "";
							zoomed = false;
							pickZoom = false;
							transform.rotation = before;
							camera.fieldOfView = 60f;
						}
					}
					if(hit.collider == clearBox)
					{
						// Reloads scene index 0, dropping everything placed.
						Application.LoadLevel(0);
					}
					// Enters pick mode; the next tap on an allowed object sets editing.
					if(hit.collider == editBox)
					{
						menu = false;
						Zoom.enabled = true;
						ZoomBox.enabled = true;
						bar.enabled = false;
						box1.enabled = false;
						box2.enabled = false;
						box3.enabled = false;
						box4.enabled = false;
						Dom.enabled = false;
						Launch.enabled = false;
						launchBox.enabled = false;
						Clear.enabled = false;
						clearBox.enabled = false;
						Reset.enabled = false;
						resetBox.enabled = false;
						Bomb.enabled = false;
						bombBox.enabled = false;
						Edit.enabled = false;
						editBox.enabled = false;
						domBox.enabled = false;
						dColor.enabled = false;
						dColorBox.enabled = false;
						Cam.enabled = false;
						camBox.enabled = false;
						which.text = "Which Item?";
						pickItem = true;
						lJoy.guiTexture.enabled = false;
						lJoy.GetComponent<Joystick>().enabled = false;
						rJoy.guiTexture.enabled = false;
						rJoy.GetComponent<Joystick>().enabled = false;
						currentItem = null;
						selected = null;
					}
					if(hit.collider == launchBox)
					{
						menu = false;
						Zoom.enabled = true;
						ZoomBox.enabled = true;
						bar.enabled = false;
						box1.enabled = false;
						box2.enabled = false;
						box3.enabled = false;
						box4.enabled = false;
						Dom.enabled = false;
						Launch.enabled = false;
						launchBox.enabled = false;
						Clear.enabled = false;
						clearBox.enabled = false;
						Reset.enabled = false;
						resetBox.enabled = false;
						Bomb.enabled = false;
						bombBox.enabled = false;
						Edit.enabled = false;
						editBox.enabled = false;
						domBox.enabled = false;
						dColor.enabled = false;
						dColorBox.enabled = false;
						Cam.enabled = false;
						camBox.enabled = false;
						lJoy.guiTexture.enabled = false;
						lJoy.GetComponent<Joystick>().enabled = false;
						rJoy.guiTexture.enabled = false;
						rJoy.GetComponent<Joystick>().enabled = false;
						currentItem = null;
						selected = null;
						// Frees every Domino-tagged body of its constraints, then waits in push
						// mode for a tap on one domino.
						GameObject[] objects = GameObject.FindGameObjectsWithTag("Domino");
						foreach (GameObject go in objects) {
							go.rigidbody.constraints = RigidbodyConstraints.None;
						}
						which.text = "Push Start";
						pushing = true;
					}
					if(hit.collider == dColorBox)
					{
						// Cycles default, blue, green, magenta, red, white, yellow, then default
						// again, using exact Color equality. A color not in this chain leaves the
						// swatch as it is. The menu stays open, so taps can keep cycling.
						if(dColor.materials[0].color == defaultColor)
						{
							dColor.materials[0].color = Color.blue;
						}else if(dColor.materials[0].color == Color.blue)
						{
							dColor.materials[0].color = Color.green;
						}else if(dColor.materials[0].color == Color.green)
						{
							dColor.materials[0].color = Color.magenta;
						}else if(dColor.materials[0].color == Color.magenta)
						{
							dColor.materials[0].color = Color.red;
						}else if(dColor.materials[0].color == Color.red)
						{
							dColor.materials[0].color = Color.white;
						}else if(dColor.materials[0].color == Color.white)
						{
							dColor.materials[0].color = Color.yellow;
						}else if(dColor.materials[0].color == Color.yellow)
						{
							dColor.materials[0].color = defaultColor;
						}
					}
					if(hit.collider == resetBox)
					{
						menu = false;
						Zoom.enabled = true;
						ZoomBox.enabled = true;
						bar.enabled = false;
						box1.enabled = false;
						box2.enabled = false;
						box3.enabled = false;
						box4.enabled = false;
						Dom.enabled = false;
						Clear.enabled = false;
						clearBox.enabled = false;
						Reset.enabled = false;
						resetBox.enabled = false;
						Launch.enabled = false;
						launchBox.enabled = false;
						dColor.enabled = false;
						dColorBox.enabled = false;
						Bomb.enabled = false;
						bombBox.enabled = false;
						Edit.enabled = false;
						editBox.enabled = false;
						domBox.enabled = false;
						Cam.enabled = false;
						camBox.enabled = false;
						lJoy.guiTexture.enabled = false;
						lJoy.GetComponent<Joystick>().enabled = false;
						rJoy.guiTexture.enabled = false;
						rJoy.GetComponent<Joystick>().enabled = false;
						GameObject[] balls = GameObject.FindGameObjectsWithTag("Ball");
						GameObject[] dominoes = GameObject.FindGameObjectsWithTag("Domino");
						GameObject[] pivots = GameObject.FindGameObjectsWithTag("Pivot");
						GameObject[] books = GameObject.FindGameObjectsWithTag("Book");
						GameObject[] thins = GameObject.FindGameObjectsWithTag("Thin");
						GameObject[] pencils = GameObject.FindGameObjectsWithTag("Pencil");
						
						// Raises the Reset flag on the resetPos of every object with these six
						// tags, whose stored startPos and startRot were written by placement and
						// editing above.
						foreach (GameObject go in dominoes) {
							go.GetComponent<resetPos>().Reset = true;
						}
						foreach (GameObject go in balls) {
							go.GetComponent<resetPos>().Reset = true;
						}
						foreach (GameObject go in pivots) {
							go.GetComponent<resetPos>().Reset = true;
						}
						foreach (GameObject go in books) {
							go.GetComponent<resetPos>().Reset = true;
						}
						foreach (GameObject go in thins) {
							go.GetComponent<resetPos>().Reset = true;
						}
						foreach (GameObject go in pencils) {
							go.GetComponent<resetPos>().Reset = true;
						}
						// Starts the ten-second fade from opaque black and shows an interstitial
						// ad.
						Fader.enabled = true;
						Chartboost.showInterstitial(CBLocation.Default);
					}
				}
			}
		}
	}		
	/// <summary>
	/// Each button is a sprite plus its collider; every handler turns both on or off together so
	/// that hidden buttons can't be hit.
	/// </summary>
	public SpriteRenderer bar;
	public SpriteRenderer Cam;
	public SpriteRenderer Dom;
	public SpriteRenderer Edit;
	public SpriteRenderer Clear;
	public SpriteRenderer Reset;
	public SpriteRenderer Launch;
	public SpriteRenderer Bomb;
	public SpriteRenderer Zoom;
	public BoxCollider ZoomBox;
	public BoxCollider bombBox;
	public BoxCollider launchBox;
	public BoxCollider resetBox;
	public BoxCollider clearBox;
	public BoxCollider editBox;
	public BoxCollider domBox;
	public BoxCollider camBox;
	public BoxCollider box1;
	public BoxCollider box2;
	public BoxCollider box3;
	public BoxCollider box4;
	public SpriteRenderer Can;
	public BoxCollider canBox;
	/// <summary>
	/// Swatch whose first material color is shown in the menu and copied onto each new domino.
	/// </summary>
	public MeshRenderer dColor;
	public BoxCollider dColorBox;
	private bool flyinCam;
	private bool pickItem;
	/// <summary>
	/// Joystick objects; their GUITexture and Joystick component are turned on only in camera mode.
	/// </summary>
	public GameObject lJoy;
	public GameObject rJoy;
	/// <summary>
	/// Item picked for moving, rotating, deleting or exploding; null when no item is being edited.
	/// </summary>
	private GameObject editing;
	/// <summary>
	/// Prompt text: "Which Item?", "Zoom Where?", "Push Start", the picked tag, or empty.
	/// </summary>
	public TextMesh which;
	private Quaternion editRot;
	private Color defaultColor;
	private bool pushing;
	public MeshRenderer Fader;
	private Color fadeMe;
	/// <summary>
	/// Two-finger rotate hint, shown only while an item is picked.
	/// </summary>
	public MeshRenderer twoFingers;
	public AudioClip Boom;
	private bool zoomed;
	/// <summary>
	/// True between the Zoom tap and the tap that chooses where to look.
	/// </summary>
	private bool pickZoom;
	/// <summary>
	/// Camera rotation before zooming, restored when camera mode is entered.
	/// </summary>
	private Quaternion before;
	private bool justZoomed;
	private bool tvPrompt;
	private int Stars;
	/// <summary>
	/// Star sprites found by tag in Start; AddStars turns them on in array order.
	/// </summary>
	private GameObject[] Starz;
	private Vector3 TV;
}
