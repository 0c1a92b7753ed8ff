/*
 * Abstract game state whose calls receive the GameClass and which holds a menu state.
 */
using UnityEngine;

public abstract class GameState
{
	protected MenuStates _menuStates;

	public abstract void DrawGUI(GameClass gameClass);
	public abstract void Update(GameClass gameClass);

}
