/*
 * Each frame turns the object's up axis toward the main camera.
 */
using UnityEngine;

[System.Serializable]
public class face : MonoBehaviour
{
	public virtual void Update()
	{
		transform.up = Camera.main.transform.position - transform.position;
	}
}
