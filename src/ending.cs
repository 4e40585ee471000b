/*
 * Restores the cursor and normal time, then quits the application on Escape or E.
 */
using UnityEngine;

[System.Serializable]
public class ending : MonoBehaviour
{
	public virtual void Awake()
	{
		Cursor.visible = true;
		Time.timeScale = 1;
	}


	public virtual void Update()
	{
		if (Input.GetKeyDown("escape") || Input.GetKeyDown("e")) Application.Quit();
	}
}
