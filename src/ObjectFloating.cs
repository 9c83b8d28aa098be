/*
 * Keeps the object moving around basePos, offsetting x and y by amplitude times functions of
 * elapsed time scaled by speed.
 */
using UnityEngine;

public class ObjectFloating : MonoBehaviour
{
	[SerializeField]
	public Vector2 basePos;

	[SerializeField]
	private Vector2 amplitude;

	[SerializeField]
	private float speed = 1f;

	private Vector2 pos;

	private float frameCount;

	private void Start()
	{
		// Only x and y are kept, so writing pos back later sets z to 0.
		pos = transform.position;
	}

	private void Update()
	{
		frameCount += 1f * Time.deltaTime;
		// The argument is truncated to int, so the offset changes only when frameCount times speed
		// crosses a whole number.
		pos.x = basePos.x + Matht.Sin((int)(frameCount * speed)) * amplitude.x;
		pos.y = basePos.y + Matht.Cos((int)(frameCount * speed)) * amplitude.y;
		transform.position = pos;
	}
}
