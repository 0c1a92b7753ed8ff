/*
 * Menu game state: construction restores normal time scale and opens the main menu, and drawing is
 * passed to the current menu state.
 */
using UnityEngine;

public class GameState_Menu : GameState
{
	public GameState_Menu ()
	{
		Time.timeScale = 1;
		_menuStates = new MenuStates_MainMenu ();
	}

	public override void Update(GameClass gameClass)
	{

	}

	public override void DrawGUI(GameClass gameClass)
	{
		_menuStates.DrawGUI (this);
	}
}
