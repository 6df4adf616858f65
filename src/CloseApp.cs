using UnityEngine;

public class CloseApp : MonoBehaviour {

    public void OnClick()
    {
        Application.Quit();
    }

	// Update is called once per frame
	void Update () 
    {
        // On Android the back button arrives as Escape, so it also quits.
        if (Input.GetKeyDown(KeyCode.Escape))
            Application.Quit();
	}
}
