/*
 * Each frame, moves the object to the mouse's world x and y, keeping its own z.
 */
using UnityEngine;

public class MouseFollow : MonoBehaviour 
{
	void Update () 
	{
		Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		transform.position = new Vector3(mousePos.x, mousePos.y, transform.position.z);
	}
}
