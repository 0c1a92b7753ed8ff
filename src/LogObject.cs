/*
 * Renames its GameObject to "Log [name]" after the assigned text asset, in edit mode and in play.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LogObject : MonoBehaviour
{
	public TextAsset logTextObject;

	public string logID = "";

	void Start()
	{
		Update();
	}

	void Update()
	{
		if (logTextObject != null)
		{
			if (logID.Length != 0 || logID != logTextObject.name)
			{
				logID = logTextObject.name;
				this.name = "Log [" + logID + "]";
			}
		}

	}
}
