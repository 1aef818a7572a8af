/*
 * Menu handlers that load a scene by name, quit, and swap between the main menu and the options
 * panel.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour 
{
	public Transform MainMenu;
	public Transform optionsMenu;

	public void LoadScene(string name)
	{
		Application.LoadLevel(name);
	}

	public void QuitGame()
	{
		Application.Quit();
	}

	/// <summary>
	/// After any call exactly one panel is active: options when clicked is true, the main menu
	/// otherwise.
	/// </summary>
	public void OptionsMenu(bool clicked)
	{
		if(clicked)
		{
			optionsMenu.gameObject.SetActive(clicked);
			MainMenu.gameObject.SetActive(false);
		}
		else
		{
			optionsMenu.gameObject.SetActive(clicked);
			MainMenu.gameObject.SetActive(true);
		}
	}
}
