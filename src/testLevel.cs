/*
 * Loads scenes by build index: 5 to restart, 0 for the main menu.
 */
using UnityEngine;

public class testLevel : MonoBehaviour {

		private void Start ()
		{

		}

		private void Update ()
		{
	
		}

	private void restartLevel()
	{
		Application.LoadLevel(5);
	}

	private void loadMainMenu()
	{
		Application.LoadLevel(0);
	}
}
