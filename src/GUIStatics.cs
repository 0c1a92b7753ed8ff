/*
 * Wraps GUI.Button, which returns true on the frame the button is clicked.
 */
using UnityEngine;

public class GUIStatics : MonoBehaviour
{
	public static bool DrawGUIButton(Rect rect, string buttonContent)
	{
		return GUI.Button(rect, buttonContent);
	}
}
