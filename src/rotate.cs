/*
 * Turns the object around its own up axis at 10 degrees per second.
 */
using UnityEngine;

[System.Serializable]
public class rotate : MonoBehaviour
{
	public virtual void Update()
	{
		transform.Rotate(Vector3.up * Time.deltaTime * 10);
	}
}
