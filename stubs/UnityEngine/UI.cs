// Stand-in for the Unity engine's UI components (UnityEngine.UI) as plain state, and the
// UnityEngine.SceneManagement namespace the scripts import.
namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}
	public class Text : Graphic
	{
		public string text = "";
	}
	public class Image : Graphic { }
	public class RawImage : Graphic { }

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}
	public class Button : Selectable { }
	public class Slider : Selectable
	{
		public float value;
	}
	public class Scrollbar : Selectable
	{
		public float value, size = 0.2f;
		public int numberOfSteps;
	}
	public class ScrollRect : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
	internal static class Namespace { }
}
