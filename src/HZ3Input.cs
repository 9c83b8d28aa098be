/*
 * Each frame converts the mouse position from screen pixels into a virtual space of
 * widthResolution by heightResolution. The result goes into a static field that other code can
 * read.
 */
using UnityEngine;

public class HZ3Input : MonoBehaviour
{
    public Vector2 offset;
    [System.NonSerialized] public static Vector3 adjustMousePos;
    [System.NonSerialized] public float screenScale;
    public int widthResolution = 256;
    public int heightResolution = 144;
 
 
    private void Update()
    {
        // These are integer divisions, so a 1920x1080 screen gives 7 and 7, and screenScale
        // becomes 7. Taking the smaller factor keeps the whole virtual area on screen.
        int widthScale = Screen.width / widthResolution;
        int heightScale = Screen.height / heightResolution;
        
        if (widthScale > heightScale) {
 
            screenScale = heightScale;
 
        } else {
 
            screenScale = widthScale;
 
        }
        
        adjustMousePos = Input.mousePosition;
        
        // In portrait, y is centred in pixels before scaling and x is centred after. Landscape
        // does the opposite.
        if (Screen.width <= Screen.height) {
 
            adjustMousePos.y -= Screen.height / 2;
            adjustMousePos /= screenScale;
            adjustMousePos.x -= widthResolution / 2;
 
        } else if (Screen.width > Screen.height) {
 
            adjustMousePos.x -= Screen.width / 2;
            adjustMousePos /= screenScale;
            adjustMousePos.y -= heightResolution / 2;
 
        }
        
    }
}
