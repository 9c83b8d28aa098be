/*
 * Caps the frame rate at 60 and, every frame, sets the camera content fitter so that a 144 by 256
 * area stays fitted on screen.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

public class AdjustAspectRatio : MonoBehaviour
{
	ProCamera2DContentFitter contentFitter;

    // Start is called before the first frame update
    void Start()
    {
		Application.targetFrameRate = 60;

		contentFitter = GetComponent<ProCamera2DContentFitter>();
    }

    // Update is called once per frame
    void Update()
    {
		float ww = (float)Screen.width / 144;
		float hh = (float)Screen.height / 256;

		// A screen relatively wider than 144:256 fixes the height. For example, 1920x1080 gives
		// 13.3 against 4.2. Equal ratios fall through to a fixed width.
		if (ww > hh)
		{
			contentFitter.ContentFitterMode = ContentFitterMode.FixedHeight;
			contentFitter.TargetHeight = 256;
		}
		else
		{
			contentFitter.ContentFitterMode = ContentFitterMode.FixedWidth;
			contentFitter.TargetWidth = 144;
		}
    }
}
