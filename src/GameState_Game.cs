/*
 * Game state for play; its drawing and its update both do nothing.
 */
using UnityEngine;

public class GameState_Game : GameState
{
	public GameState_Game()
	{

	}

	public override void DrawGUI(GameClass gameClass)
	{

	}

	public override void Update(GameClass gameClass)
	{

	}
}
