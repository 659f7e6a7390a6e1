/*
 * Resets the menu scene on load: clears any leftover fade object, fades in from black, shows the
 * main menu GUI, releases the cursor and disables pausing.
 */
using UnityEngine;

[System.Serializable]
public class startOverStartScript : MonoBehaviour
{
	//Holds the GUI for the main menu
	private GameObject mainMenuGUI;
		
	public void Start()
	{
		bool masterMenu = true;
			
		if (GameObject.Find("/FadeInOut"))
		{
			Destroy(GameObject.Find("/FadeInOut"));
		}
			
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1, 0);
			
		mainMenuGUI = GameObject.Find("/masterController/mainMenuGUI");
		mainMenuGUI.SetActiveRecursively(true);
		mainMenu.showMainMenu = true;
			
		if (Screen.lockCursor == masterMenu){
			Screen.lockCursor = false;
		}
			
		pauseMenu.pauseEnabled = false;
	}
		
	public void Update()
	{
	}
}
