/*
 * Bobs the object up and down: Start tweens it power units above its start position over time
 * seconds, and the pingPong loop reverses it endlessly.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class @float : MonoBehaviour
{
	public float power = 2;
	public float time = 1;
	Vector3 startPosition;
	Vector3 endPosition;

	public virtual void Start()
	{
		startPosition = gameObject.transform.position;
		endPosition = startPosition;
		endPosition.y = endPosition.y + power;

		iTween.MoveTo(gameObject, new Hashtable
		{
			{ "position", endPosition },
			{ "time", time },
			{ "easetype", "easeInOutSine" },
			{ "looptype", "pingPong" }
		});
	}


	public virtual void Update()
	{
	}
}
