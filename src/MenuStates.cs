/*
 * Abstract menu state drawn for a GameState, with a GUI visibility flag and a visibility toggle
 * that does nothing by default.
 */
using UnityEngine;


public abstract class MenuStates
{
    protected bool _guiVisible;

    public abstract void DrawGUI(GameState gameState);

    public virtual void SwitchGUIVisible()
    {
    }
}
