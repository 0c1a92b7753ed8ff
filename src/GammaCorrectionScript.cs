/*
 * Runs as a camera image effect that blits each rendered frame through a material built from
 * gammaShader, passing the correction factor to the shader as _correctionScale.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent (typeof(Camera))]
[AddComponentMenu ("Image Effects/Phantaruk/Gamma Correction")]
public class GammaCorrectionScript : PostEffectsBase {
	public Shader gammaShader;
	private Material _gammaMaterial;
	
	[Range(0.01f, 10.0f)]
	public float correction = 1.0f;
	
	public override bool CheckResources () {
		CheckSupport (false);
		_gammaMaterial = CheckShaderAndCreateMaterial (gammaShader, _gammaMaterial);

		if(!isSupported)
			ReportAutoDisable ();
		return isSupported;		
	}
	
	public void OnDisable() {
		if (_gammaMaterial)
			DestroyImmediate(_gammaMaterial);
	}
	
	// Called by the camera to apply the image effect
	public void OnRenderImage (RenderTexture source, RenderTexture destination) {
		// If the support or material check fails, the frame is copied through unchanged so the
		// camera still shows an image.
		if (CheckResources()==false) {
			Graphics.Blit (source, destination);
			return;
		}
		
		GameOptionSlider GammaSlider = GameOptions.SearchSlider("Gamma Correction");
		// An enabled options slider overrides the inspector value again on every frame.
		if (GammaSlider != null && GammaSlider.enabled) {
			correction = GammaSlider.value;
		}

		_gammaMaterial.SetFloat("_correctionScale", correction);
		Graphics.Blit (source, destination, _gammaMaterial);
	}
}
