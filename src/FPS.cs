/*
 * Shows an approximate frame rate. Update counts frames, and every half second the coroutine
 * doubles the count into the label and resets it.
 */
using UnityEngine;
using System.Collections;

public class FPS : MonoBehaviour
{
	string					fpsText;
	private int				frames = 0;
	
	IEnumerator Start() {
		fpsText = "---";
		
		
		while(true) {
			yield return new WaitForSeconds(0.5f);
			fpsText = (frames*2).ToString();
			frames = 0;
		}
		
	}
	
	void OnGUI() {
		int x = Screen.width/2;
		int y = Screen.height-100;
		// Draws the text in black, then in white offset by one pixel, giving it a shadow.
		GUI.color = Color.black;
		GUI.Label(new Rect(x, y, 200, 30), fpsText);
		GUI.color = Color.white;
		GUI.Label(new Rect(x+1, y+1, 200, 30), fpsText);
	}
	
	// Update is called once per frame
	void Update () {
		frames++;
	}
}
