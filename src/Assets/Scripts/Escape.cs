using UnityEngine;

/// <summary>
/// Quits the application when the Escape key is pressed
/// </summary>
public class Escape : MonoBehaviour
{
	void Update()
	{
		// Application.Quit is ignored in the editor, so this only ends a built player.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
}
