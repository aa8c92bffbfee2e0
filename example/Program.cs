// Stands in for the engine's scene and player: builds the one scene, wires the scripts' public fields
// as the inspector would, runs the frames of 0.02 s and turns typed commands into touches.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program {
	const string Usage = "commands: tap X Y | tap NAME | drag X1 Y1 X2 Y2 | hold X Y SECONDS | two SECONDS | back | wait SECONDS";
	/// <summary>
	/// Scripts whose Start has run. A script joins the first frame it is enabled, so one that is
	/// disabled at load, like mainControl, runs Start only when it is first enabled. Load clears
	/// the set so that the scripts of a reloaded scene start again.
	/// </summary>
	static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
	/// <summary>
	/// Messages of script exceptions already printed. The key is the message alone, so the same
	/// message from another script or method is printed only once until the next Load.
	/// </summary>
	static HashSet<string> errors = new HashSet<string>();

	public static void Main() {
		Load();
		Print();
		// Reads commands until input ends. A line that throws, for example one with a missing
		// number or a float that does not parse, prints the usage and the loop goes on. The screen
		// is printed after every line, even one that failed.
		for (string line; (line = Console.ReadLine()) != null; ) {
			try {
				Run(line);
			} catch (Exception) {
				Console.WriteLine(Usage);
			}
			Print();
		}
	}

	// The scene: the table, the TV, three stars, a ball, the title camera and its objects, the main
	// camera with its menu, the sticks and the piece templates.
	public static void Load() {
		// Every object goes, including clones and the objects made by scripts, before the scene is
		// rebuilt. This is why a level load that follows Clear brings back the title camera and no
		// placed pieces.
		GameObject.scene.Clear();
		started.Clear();
		errors.Clear();
		// The box is 1 high and centred at y = -0.5, so its top face lies on y = 0 and taps on the
		// table hit that plane.
		GameObject table = new GameObject("Table") { tag = "Table" };
		table.transform.position = new Vector3(0, -0.5f, 0);
		table.AddComponent<MeshRenderer>();
		table.AddComponent<BoxCollider>().size = new Vector3(20, 1, 20);
		new GameObject("TV") { tag = "Tele" }.transform.position = new Vector3(0, 3, 16);
		// Only each star's sprite is disabled. Print and the tests count stars by their renderer's
		// enabled flag.
		for (int i = 1; i <= 3; i++)
			new GameObject("Star" + i) { tag = "Star" }.AddComponent<SpriteRenderer>().enabled = false;
		Piece("Ball", 0.8f).transform.position = new Vector3(3, 0, 0);

		GameObject title = new GameObject("Title Camera"), main = new GameObject("Main Camera");
		title.transform.position = new Vector3(0, 8, -14);
		title.transform.LookAt(Vector3.zero);
		title.AddComponent<Camera>();
		main.transform.position = new Vector3(0, 5, -10);
		main.transform.LookAt(Vector3.zero);
		// Shown takes the first enabled camera in scene order. The title camera is made first, so
		// screen points and the printed view use it until it is gone or disabled.
		main.AddComponent<Camera>().enabled = false;

		camControl t = title.AddComponent<camControl>();
		t.Desk = table;
		t.Cam = main;
		t.text = Child(title, "text", 400, 380);
		t.text.AddComponent<TextMesh>().text = "Dominoes";
		t.box = Child(title, "box", 400, 240);
		t.howText = Child(title, "howText", 400, 300);
		t.howText.AddComponent<TextMesh>().text = "Place the pieces, then push the first domino";
		t.HowTo = Child(title, "HowTo", 400, 240);
		t.fader = Child(title, "fader", 400, 240).AddComponent<MeshRenderer>();
		t.fader.material.color = Color.black;
		t.StartButton = Button<MeshRenderer>(title, "Start", "Start", 400, 150, true, out _);
		t.StartButton.enabled = false;
		t.StartText = Child(title, "StartText", 400, 150).AddComponent<MeshRenderer>();
		t.StartText.enabled = false;

		mainControl m = main.AddComponent<mainControl>();
		m.enabled = false;
		m.Domino = Piece("Domino", 1f);
		// Frame moves a body only when none of the FreezePosition bits (14) are set. FreezeAll
		// (126) contains all of them, so domino clones stay put until their constraints are
		// changed.
		m.Domino.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		m.Book = Piece("Book", 1.5f);
		m.Pencil = Piece("Pencil", 0.5f);
		m.Pivot = Piece("Pivot", 2f);
		m.Thin = Piece("Thin", 0.3f);
		// Templates leave the scene once they are built, so no find, raycast, frame or print sees
		// them. Instantiate still copies their components, resetPos included.
		foreach (GameObject template in new[] { m.Domino, m.Book, m.Pencil, m.Pivot, m.Thin })
			GameObject.scene.Remove(template);
		// The Menu button is kept in no field. It is reached only by its name, for example with
		// "tap Menu".
		Button<SpriteRenderer>(main, "Menu", "Menu", 60, 440, true, out _);
		m.Zoom = Button<SpriteRenderer>(main, "Zoom", "Zoom", 740, 440, true, out m.ZoomBox);
		m.Can = Button<SpriteRenderer>(main, "Can", "Solid", 580, 440, false, out m.canBox);
		m.Bomb = Button<SpriteRenderer>(main, "Bomb", "Set", 660, 440, false, out m.bombBox);
		m.bar = Child(main, "bar", 400, 40).AddComponent<SpriteRenderer>();
		m.bar.enabled = false;
		// The bar's buttons, left to right.
		m.Cam = Button<SpriteRenderer>(main, "Cam", "Set", 60, 40, false, out m.camBox);
		m.Edit = Button<SpriteRenderer>(main, "Edit", "Set", 130, 40, false, out m.editBox);
		m.Dom = Button<SpriteRenderer>(main, "Dom", "Set", 200, 40, false, out m.domBox);
		// These four have a box but no renderer, so Shows judges them by whether the box is
		// enabled.
		m.box1 = Box(main, "box1", "Set", 270, 40, false);
		m.box2 = Box(main, "box2", "Set", 340, 40, false);
		m.box3 = Box(main, "box3", "Set", 410, 40, false);
		m.box4 = Box(main, "box4", "Set", 480, 40, false);
		// The swatch starts orange, (1, 0.5, 0), and the tests expect the same colour on the first
		// domino placed.
		m.dColor = Button<MeshRenderer>(main, "dColor", "Set", 550, 40, false, out m.dColorBox);
		m.dColor.material.color = new Color(1f, 0.5f, 0f);
		m.Launch = Button<SpriteRenderer>(main, "Launch", "Set", 620, 40, false, out m.launchBox);
		m.Reset = Button<SpriteRenderer>(main, "Reset", "Set", 690, 40, false, out m.resetBox);
		m.Clear = Button<SpriteRenderer>(main, "Clear", "Set", 760, 40, false, out m.clearBox);
		m.which = Child(main, "which", 400, 440).AddComponent<TextMesh>();
		m.twoFingers = Child(main, "twoFingers", 400, 400).AddComponent<MeshRenderer>();
		m.twoFingers.enabled = false;
		m.Fader = Child(main, "Fader", 400, 240).AddComponent<MeshRenderer>();
		m.Fader.enabled = false;
		m.Boom = new AudioClip { name = "Boom" };
		// Stick squares cover pixels 0 to 200 and 600 to 800 across, and 0 to 200 up from the
		// bottom.
		m.lJoy = Stick("lJoy", 0);
		m.rJoy = Stick("rJoy", 600);
	}

	// An object riding the camera at screen point (x, y), 2 units in front of it.
	static GameObject Child(GameObject cam, string name, float x, float y) {
		GameObject g = new GameObject(name);
		g.transform.parent = cam.transform;
		// Half the view at depth 2 for a 60-degree field of view on 800 x 480 is tan 30° × 2 =
		// 1.1547 high and 1.1547 × 800/480 = 1.9245 wide. So (400, 240) maps to (0, 0, 2), and
		// (60, 440) maps to (-1.636, 0.962, 2). The point holds only while the camera's
		// fieldOfView is 60.
		g.transform.localPosition = new Vector3((x / 400f - 1f) * 1.9245f, (y / 240f - 1f) * 1.1547f, 2f);
		return g;
	}

	static BoxCollider Box(GameObject cam, string name, string tag, float x, float y, bool shown) {
		GameObject g = Child(cam, name, x, y);
		g.tag = tag;
		BoxCollider box = g.AddComponent<BoxCollider>();
		// The box is 0.25 a side, about 52 by 52 pixels at depth 2 and a 60-degree view. A tap
		// must land inside it.
		box.size = new Vector3(0.25f, 0.25f, 0.25f);
		box.enabled = shown;
		return box;
	}

	// A button: its box and its sprite, shown or hidden together.
	static T Button<T>(GameObject cam, string name, string tag, float x, float y, bool shown, out BoxCollider box) where T : Renderer, new() {
		box = Box(cam, name, tag, x, y, shown);
		T sprite = box.gameObject.AddComponent<T>();
		sprite.enabled = shown;
		return sprite;
	}

	static GameObject Piece(string tag, float mass) {
		GameObject g = new GameObject(tag) { tag = tag };
		g.AddComponent<MeshRenderer>();
		// The box is 1 a side and raised by 0.5, so it spans from the piece's position up to 1
		// above it. A piece set on the table top stands on it, and ScreenPoint aims at the box's
		// middle.
		g.AddComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
		g.AddComponent<Rigidbody>().mass = mass;
		// Each clone copies this resetPos, so every placed piece can be sent back.
		g.AddComponent<resetPos>();
		return g;
	}

	// A hidden stick on a 200 x 200 pixel square at the bottom of the screen.
	static GameObject Stick(string name, float x) {
		GameObject g = new GameObject(name);
		GUITexture square = g.AddComponent<GUITexture>();
		square.pixelInset = new Rect(x, 0, 200, 200);
		square.enabled = false;
		g.AddComponent<Joystick>().enabled = false;
		return g;
	}

	public static void Run(string line) {
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Parses each number with the invariant culture. A missing or bad number throws, and Main
		// catches it and prints the usage.
		float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
		// Converts seconds to whole frames of Time.deltaTime. For example, "wait 5.2" gives 260
		// frames and "hold X Y 1" gives 50.
		int Frames(int i) => (int)MathF.Round(F(i) / Time.deltaTime);
		switch (w.Length == 0 ? "" : w[0]) {
		case "tap":
			// With one argument the tap goes to the named object's box centre on the shown camera.
			// A name that is not in the scene throws.
			Vector2 p = w.Length > 2 ? new Vector2(F(1), F(2)) : ScreenPoint(Find(w[1]));
			// A tap takes two frames, Began then Ended at the same point.
			Frame(false, Touch(p, TouchPhase.Began));
			Frame(false, Touch(p, TouchPhase.Ended));
			break;
		case "drag":
			Vector3 from = new Vector2(F(1), F(2)), to = new Vector2(F(3), F(4));
			Frame(false, Touch(from, TouchPhase.Began));
			// Ten Moved frames step by tenths between the two points, so a drag takes 12 frames.
			// For example, "drag 400 240 300 240" moves 10 pixels a frame.
			for (int i = 1; i <= 10; i++) Frame(false, Touch(from + (to - from) * (i / 10f), TouchPhase.Moved));
			Frame(false, Touch(to, TouchPhase.Ended));
			break;
		case "hold":
			p = new Vector2(F(1), F(2));
			Frame(false, Touch(p, TouchPhase.Began));
			// A hold is Began, then n − 1 Stationary frames, then Ended. A Joystick ignores the
			// Ended touch, so a stick is pushed for n frames, for example 50 for one second.
			for (int i = 1, n = Frames(3); i < n; i++) Frame(false, Touch(p, TouchPhase.Stationary));
			Frame(false, Touch(p, TouchPhase.Ended));
			break;
		case "two":
			// Two fingers stay still at 380 and 420 on the middle row for n frames. For example,
			// "two 0.1" gives 5 frames.
			for (int i = 0, n = Frames(1); i < n; i++)
				Frame(false, Touch(new Vector2(380, 240), TouchPhase.Stationary), Touch(new Vector2(420, 240), TouchPhase.Stationary));
			break;
		case "back":
			// One frame with the Escape key down and no touches.
			Frame(true);
			break;
		case "wait":
			for (int i = 0, n = Frames(1); i < n; i++) Frame(false);
			break;
		default:
			Console.WriteLine(Usage);
			break;
		}
	}

	/// <summary>
	/// The touch keeps x and y and drops z.
	/// </summary>
	static Touch Touch(Vector3 p, TouchPhase phase) => new Touch { position = new Vector2(p.x, p.y), phase = phase };

	// One frame: starts what was enabled or made before it, then FixedUpdate, the bodies' moves and
	// Update; a script's exception is shown once a load and the frame goes on, as in the engine.
	static void Frame(bool back, params Touch[] touches) {
		Input.touches = touches;
		// A mouse press is seen only on the frame where the first touch begins.
		Input.mouseButtonDown = touches.Length > 0 && touches[0].phase == TouchPhase.Began;
		// With no touches the mouse position is not reset, so it keeps the last touch's point.
		if (touches.Length > 0) Input.mousePosition = touches[0].position;
		Input.keyDown = back ? KeyCode.Escape : KeyCode.None;
		// The list of live scripts is taken once, before any Start. A script enabled or made
		// during this frame waits for the next one, while Call skips a script that was disabled or
		// destroyed earlier in the frame.
		MonoBehaviour[] live = Array.FindAll((MonoBehaviour[])Object.FindObjectsOfType(typeof(MonoBehaviour)), b => b.enabled);
		// HashSet.Add is true only the first time, so Start runs once for each script in each
		// load.
		foreach (MonoBehaviour b in live) if (started.Add(b)) Call(b, "Start");
		foreach (MonoBehaviour b in live) Call(b, "FixedUpdate");
		// This physics step only adds velocity × 0.02 to the position. There is no gravity,
		// collision or drag, and velocity is left unchanged, so a body moving at 1 unit a second
		// for 50 frames moves 1 unit.
		foreach (Rigidbody r in Object.FindObjectsOfType(typeof(Rigidbody)))
			if ((r.constraints & RigidbodyConstraints.FreezePosition) == 0) r.transform.position += r.velocity * Time.deltaTime;
		foreach (MonoBehaviour b in live) Call(b, "Update");
		// LoadLevel only records an index. The reload happens after the whole frame, and any index
		// of zero or more rebuilds this one scene.
		if (Application.levelToLoad >= 0) {
			Application.levelToLoad = -1;
			Load();
		}
	}

	static void Call(MonoBehaviour b, string method) {
		// !b uses Object's bool conversion, so a destroyed script is skipped as well as a null or
		// disabled one.
		if (!b || !b.enabled) return;
		try {
			// Private methods are found too. A script that has no method of this name is left
			// uncalled.
			b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, null);
		} catch (TargetInvocationException e) {
			// Only exceptions thrown inside the script's method are caught, and each distinct
			// message is printed once a load.
			if (errors.Add(e.InnerException.Message)) Console.Error.WriteLine(b.GetType().Name + "." + method + ": " + e.InnerException.Message);
		}
	}

	/// <summary>
	/// FindLast returns the most recently made object with that name, for example the newest
	/// "Domino(Clone)", or null when there is none.
	/// </summary>
	public static GameObject Find(string name) => GameObject.scene.FindLast(g => g.name == name);

	/// <summary>
	/// Null when no camera is enabled. Print and ScreenPoint then throw.
	/// </summary>
	static Camera Shown => Array.Find((Camera[])Object.FindObjectsOfType(typeof(Camera)), c => c.enabled);

	// Where the object's box centre shows on the enabled camera.
	public static Vector2 ScreenPoint(GameObject g) {
		BoxCollider box = g.GetComponent<BoxCollider>();
		// Objects with no box are projected from their position alone.
		Vector3 s = Shown.WorldToScreenPoint(g.transform.position + (box ? box.center : Vector3.zero));
		return new Vector2(s.x, s.y);
	}

	// A button or stick shows by its sprite, else its stick square, else its box.
	public static bool Shows(GameObject g) => g.renderer ? g.renderer.enabled : g.guiTexture ? g.guiTexture.enabled : g.collider && g.collider.enabled;

	static string Alpha(string name) {
		Renderer r = Find(name)?.renderer;
		// "gone" means no such object or no renderer, "off" means a disabled renderer, and
		// otherwise the line gives the alpha with two decimals.
		return r ? r.enabled ? r.material.color.a.ToString("F2", CultureInfo.InvariantCulture) : "off" : "gone";
	}

	// What the screen shows: the text, the buttons, the faders, the camera, the stars and the pieces.
	public static void Print() {
		Camera cam = Shown;
		// Text meshes with empty text are left out.
		Console.WriteLine("text: " + string.Join(" | ", ((TextMesh[])Object.FindObjectsOfType(typeof(TextMesh))).Select(t => t.text).Where(t => t != "")));
		// Lists the shown camera's children and every object with a stick square, in scene order.
		Console.WriteLine("shows: " + string.Join(" ", GameObject.scene.Where(g => (g.transform.parent == cam.transform || g.guiTexture) && Shows(g)).Select(g => g.name)));
		Console.WriteLine("faders: title " + Alpha("fader") + ", black " + Alpha("Fader"));
		Console.WriteLine("camera: " + cam.gameObject.name + " at " + cam.transform.position + " turned " + cam.transform.rotation.eulerAngles + " fov " + cam.fieldOfView);
		// The saved count is read from the PlayerPrefs file, so it outlives a level load.
		Console.WriteLine("stars: " + GameObject.FindGameObjectsWithTag("Star").Count(s => s.renderer.enabled) + " shown, " + PlayerPrefs.GetInt("Stars", 0) + " saved");
		// Each line ends with the screen point to use with "tap X Y" to hit that body.
		foreach (Rigidbody r in Object.FindObjectsOfType(typeof(Rigidbody))) {
			Vector2 s = ScreenPoint(r.gameObject);
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} at {1} turned {2} colour {3} moving {4} tap {5:F0} {6:F0}", r.gameObject.name,
				r.transform.position, r.transform.rotation.eulerAngles, r.gameObject.renderer.material.color, r.velocity, s.x, s.y));
		}
	}
}
