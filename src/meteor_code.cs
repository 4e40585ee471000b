/*
 * Moves one falling meteor: the model child starts 20 units out along the parent's local x axis
 * and slides inward at a random speed while tumbling. When it comes within 2.3 units it shakes the
 * camera, spawns a splash, plays one of four blast sounds, and leaves a landed copy parented to
 * the planet that is removed after five seconds. It then destroys the whole meteor object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class meteor_code : MonoBehaviour
{
	public GameObject model;
	int startDistance = 20;
	float speed = 1;
	float rotationX;
	float rotationY;
	float rotationZ;
	public GameObject target;


	public virtual void Start()
	{
		float random;

		Vector3 position = model.transform.localPosition;
		position.x = startDistance;
		model.transform.localPosition = position;
		model.transform.rotation = Random.rotation;

		// Random size 0.1 to 0.5, speed 1.5 to 3 units per second and spin rates give each meteor
		// its own look; target is scaled to a quarter of the model.
		random = Random.Range(0.1f, 0.5f);
		model.transform.localScale = new Vector3(random, random, random);
		speed = Random.Range(1.5f, 3f);
		rotationX = Random.Range(-2f, 2f);
		rotationY = Random.Range(-2f, 2f);
		rotationZ = Random.Range(-2f, 2f);

		target.transform.localScale = model.transform.localScale / 4;

	}


	public virtual void Update()
	{
		GameObject newObject;

		Vector3 position = model.transform.localPosition;
		position.x = model.transform.localPosition.x - speed * Time.deltaTime;
		model.transform.localPosition = position;

		// 2.3 is the landing distance from the parent's origin; at speed 2 a meteor takes about
		// 8.85 seconds to get there from 20.
		if (model.transform.localPosition.x < 2.3f)
		{
			@global.shake(5);
			newObject = (GameObject)Instantiate(Resources.Load("Prefabs/splash"), model.transform.position, Quaternion.identity);
			newObject.transform.right = transform.up;

			_sound.playSound(string.Join(",", new string[] {
				"Audio/blast1",
				"Audio/blast2",
				"Audio/blast3",
				"Audio/blast4"
			}), new Hashtable {
				{ "pitchOffset", true },
				{ "volume", 0.25f }
			});

			newObject = Instantiate(model, model.transform.position, Quaternion.identity);
			newObject.transform.rotation = model.transform.rotation;
			newObject.transform.SetParent(GameObject.Find("planet").transform, true);
			newObject.transform.GetComponent<meteor_collision>().landed = true;
			newObject.transform.Find("particles").gameObject.active = false;
			newObject.AddComponent(typeof(transition_remove));
			newObject.transform.GetComponent<transition_remove>().time = 5;
			Destroy(gameObject);
		}

		Vector3 angles = model.transform.eulerAngles;
		angles.x = model.transform.eulerAngles.x + rotationX * Time.deltaTime * 100;
		model.transform.eulerAngles = angles;
		angles = model.transform.eulerAngles;
		angles.y = model.transform.eulerAngles.y + rotationY * Time.deltaTime * 100;
		model.transform.eulerAngles = angles;
		angles = model.transform.eulerAngles;
		angles.z = model.transform.eulerAngles.z + rotationZ * Time.deltaTime * 100;
		model.transform.eulerAngles = angles;
	}
}
