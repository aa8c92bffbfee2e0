// One short test for each job of the game, through the example's scene and typed commands, then
// the rules that the jobs rest on.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit makes a new instance for each test. Because Program, Input, GameObject.scene and
/// PlayerPrefs.path are static, parallel runs are turned off above.
/// </summary>
public class JobTests : IDisposable {
	readonly StringWriter output = new StringWriter(), errors = new StringWriter();

	public JobTests() {
		// GetTempFileName creates an empty file, so every saved value starts at its default.
		// Dispose deletes the file.
		PlayerPrefs.path = Path.GetTempFileName();
		Console.SetOut(output);
		// Call prints script exceptions to standard error, which is why several tests check that
		// errors stays empty.
		Console.SetError(errors);
		Program.Load();
	}

	public void Dispose() => File.Delete(PlayerPrefs.path);

	static void Run(params string[] commands) {
		foreach (string c in commands) Program.Run(c);
	}
	static GameObject Find(string name) => Program.Find(name);
	static Camera Cam => Find("Main Camera").camera;
	static string Text => Find("which").GetComponent<TextMesh>().text;
	static int StarsShown => GameObject.FindGameObjectsWithTag("Star").Count(s => s.renderer.enabled);
	static bool Shown(string name) => Program.Shows(Find(name));
	static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " but " + actual);
	/// <summary>
	/// Counts whole printed lines, trimming the carriage return a line may end with.
	/// </summary>
	int Count(string line) => output.ToString().Split('\n').Count(l => l.TrimEnd() == line);

	// Past the title fade, a tap on Start.
	static void Play() => Run("wait 5.2", "tap Start", "wait 0.02");

	[Fact]
	public void TitleAsksForOneAdFadesAndOrbits() {
		// Main prints the screen once before the commands and once after each one. So shows[0] is
		// the start, shows[1] comes after 1 s, and shows[2] after 5.1 s in all.
		Console.SetIn(new StringReader("wait 1\nwait 4.1\n"));
		Program.Main();
		string[] shows = output.ToString().Split('\n').Where(l => l.StartsWith("shows:")).ToArray();
		// Exactly one ad is requested over the whole run of 255 frames.
		Assert.Equal(1, Count("ad: interstitial at Default"));
		Assert.Contains("faders: title 0.80, black off", output.ToString());
		// Start is hidden after 1 s and shows after 5.1 s.
		Assert.DoesNotContain("Start", shows[1].Split(' '));
		Assert.Contains("Start", shows[2].Split(' '));
		// 255 physics steps of 0.5 degrees about the desk.
		Assert.Equal(127.5f, Find("Title Camera").transform.rotation.eulerAngles.y, 1);
	}

	[Fact]
	public void StartTapHandsOverToTheTable() {
		Play();
		// Find gives null only when an object has left the scene, which Destroy does.
		foreach (string gone in new[] { "Title Camera", "text", "box", "howText", "HowTo" }) Assert.Null(Find(gone));
		Assert.True(Cam.enabled);
		Assert.True(Find("Main Camera").GetComponent<mainControl>().enabled);
	}

	[Fact]
	public void TapDuringTheFadeIsIgnored() {
		// 4 s is 200 frames, short of the 5.2 s that Play waits.
		Run("wait 4", "tap Start");
		Assert.NotNull(Find("Title Camera"));
		Assert.False(Cam.enabled);
	}

	[Fact]
	public void SavedStarsShowAndTheDominoIsSelected() {
		PlayerPrefs.SetInt("Stars", 2);
		Play();
		Assert.Equal(2, StarsShown);
		// The tap aims at the table's centre, (0, -0.5, 0), and the ray meets the top face in
		// front of it.
		Run("tap Table");
		Assert.Equal(new Color(1f, 0.5f, 0f), Find("Domino(Clone)").renderer.material.color);
	}

	[Fact]
	public void MenuTapAndBackKeyOpenTheMenu() {
		Play();
		Run("tap Menu");
		AssertMenu();
		Assert.Null(Find("Domino(Clone)"));
		// Zooming on a point sets a 25-degree view. The back key then restores 60 degrees and
		// reopens the menu.
		Run("tap Dom", "tap Zoom", "tap 400 300");
		Assert.Equal(25f, Cam.fieldOfView);
		Run("back");
		Assert.Equal(60f, Cam.fieldOfView);
		AssertMenu();
	}

	static void AssertMenu() {
		foreach (string b in new[] { "bar", "Cam", "Edit", "Dom", "box1", "box2", "box3", "box4", "dColor", "Launch", "Reset", "Clear" }) Assert.True(Shown(b), b);
		foreach (string b in new[] { "Zoom", "Can", "Bomb", "lJoy", "rJoy" }) Assert.False(Shown(b), b);
	}

	[Fact]
	public void EachBoxPicksItsPiece() {
		Play();
		foreach ((string box, string piece) in new[] { ("box1", "Book"), ("box2", "Pencil"), ("box3", "Pivot"), ("box4", "Thin"), ("Dom", "Domino") }) {
			Run("tap Menu", "tap " + box);
			Assert.True(Shown("Zoom"));
			Assert.False(Shown("bar"));
			// Below the middle of the screen, on the table nearer the camera.
			Run("tap 400 150");
			Assert.NotNull(Find(piece + "(Clone)"));
		}
	}

	[Fact]
	public void TapPlacesAStandingPieceAndATurnedPivot() {
		Play();
		// The main camera at (0, 5, -10) looks at the origin, so a centre tap meets the table top
		// at (0, 0, 0). The pivot goes in front of the domino.
		Run("tap 400 240", "tap Menu", "tap box3", "tap 250 150");
		GameObject domino = Find("Domino(Clone)"), pivot = Find("Pivot(Clone)");
		Near(Vector3.zero, domino.transform.position);
		Near(new Vector3(270, 0, 0), domino.transform.rotation.eulerAngles);
		Near(new Vector3(0, 180, 0), pivot.transform.rotation.eulerAngles);
		Assert.Equal(domino.transform.position, domino.GetComponent<resetPos>().startPos);
		Assert.Equal(pivot.transform.position, pivot.GetComponent<resetPos>().startPos);
	}

	[Fact]
	public void DragAimsTheLastPlacedPiece() {
		Play();
		// The drag runs 100 pixels to the left of the domino, and the test expects it to turn to
		// 270 degrees about Y.
		Run("drag 400 240 300 240");
		GameObject domino = Find("Domino(Clone)");
		Near(new Vector3(270, 270, 0), domino.transform.rotation.eulerAngles);
		Assert.Equal(domino.transform.rotation, domino.GetComponent<resetPos>().startRot);
	}

	[Fact]
	public void SwatchCyclesColoursForLaterDominoes() {
		Play();
		Run("tap Menu");
		// Seven taps run through six colours and back to orange, so the eighth tap at the next
		// command gives blue again.
		foreach (Color c in new[] { Color.blue, Color.green, Color.magenta, Color.red, Color.white, Color.yellow, new Color(1f, 0.5f, 0f) }) {
			Run("tap dColor");
			Assert.Equal(c, Find("dColor").renderer.material.color);
		}
		Run("tap dColor", "tap Dom", "tap 400 240");
		Assert.Equal(Color.blue, Find("Domino(Clone)").renderer.material.color);
	}

	[Fact]
	public void ZoomTurnsToTheTappedPointAndTheCameraButtonRestores() {
		Play();
		// The hit is taken before zooming so the same table point can be checked at the screen's
		// centre afterwards, to the nearest pixel.
		Physics.Raycast(Cam.ScreenPointToRay(new Vector3(600, 100, 0)), out RaycastHit hit);
		Run("tap Zoom", "wait 0.02");
		Assert.Equal("Zoom Where?", Text);
		Run("tap 600 100");
		Assert.Equal(25f, Cam.fieldOfView);
		Vector3 centre = Cam.WorldToScreenPoint(hit.point);
		Assert.Equal(400f, centre.x, 0);
		Assert.Equal(240f, centre.y, 0);
		Assert.Null(Find("Domino(Clone)"));
		Run("tap Menu", "tap Cam");
		// From (0, 5, -10) looking at the origin, the pitch is atan(5/10) = 26.57 degrees.
		Near(new Vector3(26.57f, 0, 0), Cam.transform.rotation.eulerAngles);
		Assert.Equal(60f, Cam.fieldOfView);
		Assert.Equal("", errors.ToString());
	}

	[Fact]
	public void SticksFlyTheCamera() {
		Play();
		Run("tap Menu", "tap Cam");
		Assert.True(Shown("lJoy") && Shown("rJoy") && !Shown("bar"));
		Vector3 start = Cam.transform.position;
		Quaternion turned = Cam.transform.rotation * Quaternion.Euler(0, 25, 0);
		// In the left square, centred at (100, 100), this point reads (0, 0.9). Over 50 frames the
		// test expects 5 units forward.
		Run("hold 100 190 1");
		Near(start + Cam.transform.forward * 5f, Cam.transform.position);
		start = Cam.transform.position;
		// In the right square, centred at (700, 100), this point reads (0.9, 0). Over 25 frames
		// the test expects a 25-degree turn.
		Run("hold 790 100 0.5");
		Near(turned * Vector3.forward, Cam.transform.forward);
		// This reads (0, 0.9) on the right stick, and the test expects 5 units up along the
		// camera's own up.
		Run("hold 700 190 1");
		Near(start + Cam.transform.rotation * Vector3.up * 5f, Cam.transform.position);
	}

	/// <summary>
	/// Returns the clone named by the prompt after the tap. If the prompt still reads "Which Item?"
	/// no object has that name and the result is null.
	/// </summary>
	static GameObject Edit(string tapAt) {
		Run("tap Menu", "tap Edit");
		Assert.Equal("Which Item?", Text);
		Run("tap " + tapAt);
		return Find(Text + "(Clone)");
	}

	[Fact]
	public void EditPicksMovesAndTurnsAPiece() {
		Play();
		Run("tap 400 240");
		GameObject domino = Edit("400 240");
		Assert.True(Shown("Can") && Shown("Bomb") && Shown("twoFingers"));
		Run("wait 0.02", "drag 400 240 500 240");
		Assert.True(domino.transform.position.x > 1f);
		Assert.Equal(domino.transform.position, domino.GetComponent<resetPos>().startPos);
		// Five frames give 25 degrees, 5 a frame.
		Run("two 0.1");
		Near(new Vector3(270, 25, 0), domino.transform.rotation.eulerAngles);
		Assert.Equal(domino.transform.rotation, domino.GetComponent<resetPos>().startRot);
		Assert.Equal("", errors.ToString());
	}

	[Fact]
	public void PivotCannotBeEdited() {
		Play();
		Run("tap Menu", "tap box3", "tap 400 240");
		Assert.Null(Edit("400 240"));
		Assert.False(Shown("Can"));
	}

	[Fact]
	public void DeleteRemovesTheEditedPiece() {
		Play();
		Run("tap 400 240");
		Edit("400 240");
		Run("tap Can");
		Assert.Null(Find("Domino(Clone)"));
		Assert.Equal("Which Item?", Text);
	}

	[Fact]
	public void BombPushesBodiesByMass() {
		Play();
		// The book goes at the centre and the pencil to its left.
		Run("tap Menu", "tap box1", "tap 400 240", "tap Menu", "tap box2", "tap 300 240");
		Rigidbody book = Edit("400 240").rigidbody, pencil = Find("Pencil(Clone)").rigidbody;
		Run("tap Bomb");
		Assert.Equal(1, Count("sound: Boom"));
		// The explosion push is divided by mass, so velocity × mass compares the pushes
		// themselves. The book takes the full 10, and the more distant pencil gets less. The ball,
		// 3 units out, gets none.
		Near(Vector3.up * 10f, book.velocity * book.mass);
		Assert.InRange(pencil.velocity.magnitude * pencil.mass, 2.8f, 3f);
		Assert.Equal(Vector3.zero, Find("Ball").rigidbody.velocity);
	}

	[Fact]
	public void LaunchFreesDominoesAndATapPushesOne() {
		Play();
		// The extra frame lets the prompt show before the velocity is read.
		Run("tap 400 240", "tap Menu", "tap Launch", "wait 0.02");
		Rigidbody domino = Find("Domino(Clone)").rigidbody;
		Assert.Equal(RigidbodyConstraints.None, domino.constraints);
		Assert.Equal("Push Start", Text);
		Run("tap 400 240");
		Near(Cam.transform.forward, domino.velocity.normalized);
		Assert.Equal("", Text);
		Assert.Equal("", errors.ToString());
	}

	[Fact]
	public void PushMovesNothingButADomino() {
		Play();
		// The tap lands on the book, which is not a domino, so nothing moves and the prompt stays.
		Run("tap Menu", "tap box1", "tap 400 240", "tap Menu", "tap Launch", "tap 400 240");
		Assert.Equal(Vector3.zero, Find("Book(Clone)").rigidbody.velocity);
		Assert.Equal("Push Start", Text);
	}

	[Fact]
	public void ResetSendsPiecesBackAndFades() {
		Play();
		// One second is 50 frames of the pushed domino moving away from its start.
		Run("tap 400 240", "tap Menu", "tap Launch", "tap 400 240", "wait 1");
		GameObject domino = Find("Domino(Clone)");
		Vector3 placed = domino.GetComponent<resetPos>().startPos;
		Assert.NotEqual(placed, domino.transform.position);
		Run("tap Menu", "tap Reset");
		Assert.Equal(placed, domino.transform.position);
		Assert.Equal(Vector3.zero, domino.rigidbody.velocity);
		// The second ad line comes from Reset, after the one from the title.
		Assert.Equal(2, Count("ad: interstitial at Default"));
		Run("wait 5");
		// The test expects half alpha after 5 s and the fader gone after 10.1 s.
		Assert.Equal(0.5f, Find("Fader").renderer.material.color.a, 1);
		Run("wait 5.1");
		Assert.False(Shown("Fader"));
	}

	[Fact]
	public void ClearReloadsTheSceneAndKeepsTheStars() {
		PlayerPrefs.SetInt("Stars", 1);
		Play();
		// Clear reloads the scene, and the same PlayerPrefs file keeps the saved star.
		Run("tap 400 240", "tap Menu", "tap Clear");
		Assert.Null(Find("Domino(Clone)"));
		Assert.True(Find("Title Camera").camera.enabled);
		Play();
		Assert.Equal(1, StarsShown);
	}

	[Fact]
	public void ReachingTheTvEarnsOneStarALoad() {
		Play();
		// 2.6 s is 130 frames at 0.9 forward, enough to reach the TV at z = 16.
		Run("tap Menu", "tap Cam", "hold 100 190 2.6");
		Assert.Equal(1, PlayerPrefs.GetInt("Stars", 0));
		Assert.Equal(1, Count("ad: interstitial at MainMenu"));
		// The test expects the star to stay hidden for 1.8 s and to show by 2.1 s.
		Run("wait 1.8");
		Assert.Equal(0, StarsShown);
		Run("wait 0.3");
		Assert.Equal(1, StarsShown);
		// Going back and reaching the TV again in the same load earns no second star.
		Run("hold 100 10 1", "hold 100 190 1");
		Assert.Equal(1, PlayerPrefs.GetInt("Stars", 0));
		// A fourth star with three sprites: all three show, then and at the next start.
		PlayerPrefs.SetInt("Stars", 3);
		Run("tap Menu", "tap Clear");
		Play();
		Run("tap Menu", "tap Cam", "hold 100 190 2.6", "wait 2.1", "tap Menu", "tap Clear");
		Play();
		Assert.Equal(4, PlayerPrefs.GetInt("Stars", 0));
		Assert.Equal(3, StarsShown);
		Assert.Equal("", errors.ToString());
	}
}
