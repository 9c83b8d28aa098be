/*
 * Plays a ripple animation at the position of each left click, placing it relative to the camera
 * every frame.
 */
using UnityEngine;

public class Ripple : MonoBehaviour
{
    public Vector2 offset;
    [SerializeField] Camera mainCamera;
    
    Vector3 pos;
    SimpleAnimation anim;
    float speed = 2;
    
	void Start ()
    {
        anim = GetComponent<SimpleAnimation>();
        anim.GetState("Default").speed = speed;
        anim.Rewind();
        anim.Stop();
        // Parks the ripple far out of view until the first click.
        pos = new Vector2(-9999, -9999);
	}
	
	void Update ()
    {
		if(Input.GetMouseButtonDown(0))
        {
            pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            anim.Rewind();
            anim.Play("Default");
        }
        // Overwrites the z from ScreenToWorldPoint with a fixed depth every frame.
        pos.z = 0.5f;
        transform.position = pos + mainCamera.transform.position;
    }
}
