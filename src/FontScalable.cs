/*
 * Scales a TextMesh so its on-screen size follows fontScale whatever its fontSize, in edit mode as
 * well as play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FontScalable : MonoBehaviour {
    TextMesh textMesh;
    [Range(1f, 6f)] public float fontScale = 1.0f;
    void Start() {
        textMesh = GetComponent<TextMesh>();
    }
    void Update() {
        Vector3 toScale = new Vector3(1,1,1) * fontScale;
        // A fontSize of 0 is treated as 12. Example: fontSize 64 with fontScale 2 gives a scale of
        // 2 × 12.8 / 64 = 0.4.
        int fontSize = textMesh.fontSize == 0 ? 12 : textMesh.fontSize;
        float ratioFontSizeToScale = 12.8f / fontSize;
        transform.localScale = toScale * ratioFontSizeToScale;
    }
}
