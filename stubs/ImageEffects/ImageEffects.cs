// Stand-in for the Standard Assets image effects the scripts use: PostEffectsBase and the three
// effects, which only hold the values set on them (nothing is rendered).
using UnityEngine;

public class PostEffectsBase : MonoBehaviour
{
	protected bool supportHDRTextures = true;
	protected bool isSupported = true;

	public virtual bool CheckResources() { return isSupported; }

	protected bool CheckSupport(bool needDepth)
	{
		isSupported = true;
		return true;
	}

	/// <summary>A null shader gives no material and marks the effect unsupported.</summary>
	protected Material CheckShaderAndCreateMaterial(Shader shader, Material materialToCheck)
	{
		if (shader == null)
		{
			enabled = false;
			isSupported = false;
			return null;
		}
		if (materialToCheck != null && materialToCheck.shader == shader)
			return materialToCheck;
		return new Material(shader);
	}

	protected void ReportAutoDisable()
	{
		Debug.LogWarning("The image effect " + ToString() + " has been disabled as it's not supported on the current platform.");
		enabled = false;
	}
}

public class MotionBlur : PostEffectsBase
{
	public float blurAmount = 0.8f;
}

public class ContrastEnhance : PostEffectsBase
{
	public float intensity = 0.5f;
}

public class ScreenOverlayCS : PostEffectsBase
{
	public float intensity = 1f;
}
