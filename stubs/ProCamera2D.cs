// Stand-in for the ProCamera2D camera plug-in: there is no renderer here, so the fitter only keeps its
// settings and a shake does nothing.
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public enum ContentFitterMode
    {
        FixedWidth,
        FixedHeight,
    }

    public class ProCamera2DContentFitter : MonoBehaviour
    {
        public ContentFitterMode ContentFitterMode;
        public float TargetWidth;
        public float TargetHeight;
    }

    public class ProCamera2DShake : MonoBehaviour
    {
        public static ProCamera2DShake Instance { get; private set; }

        void OnEnable() { Instance = this; }

        public void Shake(string presetName) { }
    }
}
