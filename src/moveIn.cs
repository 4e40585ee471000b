/*
 * Slides the object into place: Start records its pose, shifts it by offset and offsetRotation,
 * then tweens position and rotation back to the recorded values over time seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class moveIn : MonoBehaviour
{
	Vector3 origin;
	Vector3 originRotation;
	public Vector3 offset;
	public Vector3 offsetRotation;
	public float time = 1;

	public virtual void Start()
	{
		origin = transform.position;
		originRotation = transform.eulerAngles;
		transform.position = transform.position + offset;
		transform.eulerAngles = transform.eulerAngles + offsetRotation;

		iTween.MoveTo(gameObject, new Hashtable
		{
			{ "position", origin },
			{ "time", time }
		});

		iTween.RotateTo(gameObject, new Hashtable
		{
			{ "rotation", originRotation },
			{ "time", time }
		});
	}
}
