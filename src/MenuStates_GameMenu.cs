/*
 * In-game menu state; its constructor and its drawing are empty.
 */
using UnityEngine;

public class MenuStates_GameMenu : MenuStates
{
	public MenuStates_GameMenu()
	{

	}

	public override void DrawGUI(GameState gameState)
	{

	}
}
