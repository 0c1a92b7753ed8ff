/*
 * Main menu state that starts with its GUI marked visible; its drawing is empty.
 */
using UnityEngine;

public class MenuStates_MainMenu : MenuStates
{
	public MenuStates_MainMenu()
	{
		_guiVisible = true;
	}

	public override void DrawGUI(GameState gameState)
	{

	}
}
