/*
 * Renders the camera image into a small point-filtered texture w pixels wide and scales it back
 * up, which gives a pixelated look. Update recomputes the height h so the camera's aspect ratio is
 * kept.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/PixelBoy")]
public class PixelBoy : MonoBehaviour
{
	private int h;

	public Camera cam;

	public int w = 720;

	protected void Start()
	{
		cam = GetComponent<Camera>();
		if (!SystemInfo.supportsImageEffects)
		{
			// With image effects unsupported, the component turns itself off and OnRenderImage no
			// longer runs.
			enabled = false;
		}
	}

	private void Update()
	{
		float aspect = (float)cam.pixelHeight / cam.pixelWidth;
		// Example: a 1920x1080 camera gives an aspect of 0.5625, so with w at 720 the height h is
		// 405.
		h = Mathf.RoundToInt(w * aspect);
	}

	private void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		source.filterMode = FilterMode.Point;
		RenderTexture temporary = RenderTexture.GetTemporary(w, h, -1);
		temporary.filterMode = FilterMode.Point;
		Graphics.Blit(source, temporary);
		Graphics.Blit(temporary, destination);
		// The temporary texture is released on each render so the pool does not grow.
		RenderTexture.ReleaseTemporary(temporary);
	}
}
