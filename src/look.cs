/*
 * Points the main camera at the target transform every frame.
 */
using UnityEngine;

[System.Serializable]
public class look : MonoBehaviour
{
	public Transform target;

	public virtual void Update()
	{
		Camera.main.transform.LookAt(target);
	}
}
