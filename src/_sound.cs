/*
 * Plays a Resources clip on a new object destroyed after the clip's length; a comma list such as
 * a,b,c picks one name evenly at random, and options may set a float volume or nudge pitch by up
 * to ±0.1.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class _sound : MonoBehaviour
{
	public static void playSound(string sound, Hashtable options)
	{
		if (sound.Contains(","))
		{
			string[] splitSound = sound.Split(',');
			sound = splitSound[Random.Range(0, splitSound.Length)];
		}

		GameObject soundObject = new GameObject(sound);
		AudioSource source = soundObject.AddComponent<AudioSource>();
		source.clip = (AudioClip)Resources.Load(sound);

		if (options["volume"] != null) source.volume = (float)options["volume"];
		if (options["pitchOffset"] is true) source.pitch = source.pitch + Random.Range(-0.1f, 0.1f);

		source.Play();
		Destroy(soundObject, source.clip.length);
	}
}
