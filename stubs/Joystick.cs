// Stands in for the engine's standard mobile joystick asset: a stick on its GUITexture's screen rectangle.
using UnityEngine;

public class Joystick : MonoBehaviour {
	// -1 to 1 from the centre to the edge on each axis, zero while no finger is down inside.
	public Vector2 position;

	void Update () {
		Rect r = guiTexture.pixelInset;
		position = Vector2.zero;
		for(int i = 0; i < Input.touchCount; i++)
		{
			Vector2 p = Input.GetTouch(i).position;
			if(r.Contains(p) && Input.GetTouch(i).phase != TouchPhase.Ended)
			{
				position = new Vector2((p.x - r.center.x) * 2f / r.width, (p.y - r.center.y) * 2f / r.height);
			}
		}
	}
}
