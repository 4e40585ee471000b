/*
 * For a landed meteor copy only, any touched object with a structure component is destroyed;
 * touching a space object lowers spacerace.current by one and destroys the meteor.
 */
using UnityEngine;

[System.Serializable]
public class meteor_collision : MonoBehaviour
{
	public bool landed;

	public virtual void OnCollisionStay(Collision collision)
	{
		Transform target;

		if (landed)
		{
			target = collision.gameObject.transform;

			if (target.GetComponent(typeof(structure)))
			{
				Destroy(target.gameObject);
				shop.dialog("error", "structure destroyed");
			}

			if (target.name == "space" && spacerace.current > 0)
			{
				spacerace.current--;
				shop.dialog("error", "structure destroyed");
				Destroy(gameObject);
			}
		}
	}
}
