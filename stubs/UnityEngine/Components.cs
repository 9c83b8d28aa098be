// Stand-in for the game engine (Unity), which can't be had here: attributes, and the built-in components
// and assets that the scripts use. Nothing is drawn or played: rendering and sound members are plain.
using System;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public abstract class PropertyAttribute : Attribute { }

    public class RangeAttribute : PropertyAttribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class ExecuteInEditMode : Attribute { }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
    }

    public class TextMesh : Component
    {
        public int fontSize;
    }

    public class CanvasGroup : Component
    {
        public bool interactable = true;
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) { }
        public void Pause() { }
        public void Play() { }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// Unity returns the first enabled camera tagged MainCamera; this stub ignores the tag and
        /// returns the first camera that Engine.Live yields, or null if there is none.
        /// </summary>
        public static Camera main { get { return Engine.Live<Camera>().FirstOrDefault(); } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        // An orthographic camera: the screen's height spans twice orthographicSize.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float k = 2 * orthographicSize / pixelHeight;
            return new Vector3(transform.position.x + (position.x - pixelWidth / 2f) * k,
                transform.position.y + (position.y - pixelHeight / 2f) * k, position.z);
        }
    }

    public enum FilterMode
    {
        Point,
        Bilinear,
    }

    public class RenderTexture : Object
    {
        public FilterMode filterMode = FilterMode.Bilinear;

        /// <summary>
        /// This stub ignores the size and depth arguments, while Unity returns a texture of that
        /// size.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return new RenderTexture(); }
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public static class Graphics
    {
        public static void Blit(RenderTexture source, RenderTexture dest) { }
    }

    public static class SystemInfo
    {
        public static bool supportsImageEffects { get { return true; } }
    }

    public static class ScreenCapture
    {
        // No renderer here: the file name is printed.
        public static void CaptureScreenshot(string filename) { Console.WriteLine("CaptureScreenshot: " + filename); }
    }
}
