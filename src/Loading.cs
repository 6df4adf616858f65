using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads scenes with their music. As a component of the first scene it reads the remote constants,
/// then opens the menu.
/// </summary>
public class Loading : MonoBehaviour
{
	/// <summary>
	/// True until the menu has opened once; set again to open the menu as on a fresh start.
	/// </summary>
	public static bool firstPass = true;

	IEnumerator Start()
	{
		// The saves are read first, so the menus show the saved options as they open.
		Shared.Load();
		// GoogleData.Read gives up after about 3 seconds, leaving the constants as they are.
		yield return GoogleData.I.Read();
		Load("Menu");
	}

	/// <summary>
	/// The game scene plays the world's music, every other scene the menu music. Time runs again,
	/// as a paused game may be left for the menu.
	/// </summary>
	public static void Load(string scene)
	{
		Time.timeScale = 1;
		if (scene == "Game")
			Music.PlayGame();
		else
			Music.PlayMenu();
		SceneManager.LoadScene(scene);
	}
}
