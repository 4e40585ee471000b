/*
 * Pops the object in: Start sets it to scale, then tweens back to its original scale over time
 * seconds with an overshooting easeOutBack curve.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class transition_grow : MonoBehaviour
{
	public Vector3 scale = Vector3.one;
	public float time = 1;
	Vector3 initialScale;

	public virtual void Start()
	{
		initialScale = transform.localScale;
		transform.localScale = scale;

		iTween.ScaleTo(gameObject, new Hashtable
		{
			{ "scale", initialScale },
			{ "time", time },
			{ "easetype", "easeOutBack" }
		});
	}

	public virtual void Update()
	{
	}
}
