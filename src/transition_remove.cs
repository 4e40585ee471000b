/*
 * Destroys its own game object time seconds after Start.
 */
using UnityEngine;

[System.Serializable]
public class transition_remove : MonoBehaviour
{
	public float time = 1;

	public virtual void Start()
	{
		Destroy(gameObject, time);
	}
}
