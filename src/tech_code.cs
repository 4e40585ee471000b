/*
 * Drives one floating tech reward label. It follows and rises above its target on screen, shows
 * its +value after a random 10 to 119 frames, and flies toward the tech counter at twice that
 * count. Thirty frames later it adds value to global tech and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[System.Serializable]
public class tech_code : MonoBehaviour
{
	public Transform target;
	public GameObject content;
	public int value;
	public int timer;
	public int timerTarget;
	public float offset;

	public virtual void Awake()
	{
		content.active = false;
		timerTarget = Random.Range(10, 120);
	}


	public virtual void Update()
	{
		content.GetComponent<Text>().text = "+" + value;
		timer++;

		// Counts frames, not seconds; e.g. with timerTarget 40 it shows at 40, moves at 80 and
		// pays at 110.
		if (timer == timerTarget)
		{
			content.active = true;
			_sound.playSound("Audio/tech", new Hashtable {
				{ "pitchOffset", true },
				{ "volume", 0.5f }
			});
		}

		if (timer == timerTarget * 2)
		{
			Vector3 position = GameObject.Find("tech").transform.position;

			position.x = position.x + 50;
			target = null;

			iTween.MoveTo(gameObject, new Hashtable
			{
				{ "position", position },
				{ "time", 0.5f },
				{ "easetype", "easeInOutSine" }
			});
		}

		if (timer == timerTarget * 2 + 30)
		{
			@global.tech = @global.tech + value;
			Destroy(gameObject);
		}

		if (target)
		{
			Vector3 position = Camera.main.WorldToScreenPoint(target.position);
			position.y = position.y + offset;
			offset = offset + 0.2f;

			transform.position = position;
		}
	}
}
