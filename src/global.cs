/*
 * Runs the game flow from the title screen through the waves to the ending. gameStart begins a
 * one-second Tick that starts wave 0; Update then spawns meteors at random intervals until the
 * wave's count is reached, waits until none remain, pays tech for each structure on a lot, and
 * calls nextWave. Its static fields hold state that other components read and change, and gameOver
 * eases time down and loads an end scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

[System.Serializable]
public class @global : MonoBehaviour
{
	/// <summary>
	/// -1 means no wave has started; Tick moves it to 0 through nextWave, which increments it for
	/// every later wave.
	/// </summary>
	public static int wave = -1;
	public static int tech = 20;
	public static float timeTarget = 1;
	private int tick;
	private bool waving;
	private float meteorTimer = 0;
	/// <summary>
	/// Seconds to wait before the next meteor; starts at 2 and is redrawn from the wave's interval
	/// after each spawn.
	/// </summary>
	private float meteorTarget = 2;
	private int meteorShot = 0;

	public static bool gameStarted;
	public static bool gameOver;
	public static bool gamePaused;

	public static string difficulty = "easy";
	public static string overType = string.Empty;

	/// <summary>
	/// Each entry is {meteor count, base interval in seconds} for one wave; waves past the last
	/// reuse the last entry.
	/// </summary>
	public UnityScript.Lang.Array waves = new UnityScript.Lang.Array(
		new float[] { 4, 3 },
		new float[] { 4, 3 },
		new float[] { 6, 2 },
		new float[] { 6, 2 },
		new float[] { 5, 2 },
		new float[] { 10, 2 },
		new float[] { 6, 1 },
		new float[] { 8, 1 },
		new float[] { 10, 1 }
	);

	public GameObject ui;
	public GameObject ui_tech;
	public GameObject ui_shop;
	public GameObject ui_title;
	public GameObject ui_pause;
	public GameObject sun;
	public GameObject cursor;
	public GameObject meteors;
	public GameObject particles;


	public virtual void Start()
	{
		particles.active = false;
		Camera.main.fieldOfView = 120;
		Cursor.visible = false;
		ui_tech.active = false;
		ui_shop.active = false;
	}

	public virtual void gameStart(string d)
	{
		if (d == "hard") tech = 0;

		gameStarted = true;
		// Calls Tick now and then every second; tick reaches 2 only on the third call, so wave 0
		// begins two seconds in.
		InvokeRepeating("Tick", 0, 1);
		ui_title.active = false;
		ui_tech.active = true;
		ui_shop.active = true;
		_sound.playSound("Audio/start", new Hashtable {
			{ "volume", 0.5f }
		});
		if (Input.GetKey("c")) tech = 10000;
		difficulty = d;
	}


	public virtual void Update()
	{
		cursor.transform.position = Input.mousePosition;
		ui_tech.GetComponent<Text>().text = "tech - " + tech;

		if (gameStarted)
		{
			if (!EventSystem.current.IsPointerOverGameObject())
			{
				if (Input.GetMouseButton(0))
				{
					cursor.GetComponent<RawImage>().texture = (Texture)Resources.Load("Textures/cursor_rotate");
				}
				else
				{
					if (Input.GetMouseButton(1))
					{
						cursor.GetComponent<RawImage>().texture = (Texture)Resources.Load("Textures/cursor_move");
					}
					else
					{
						cursor.GetComponent<RawImage>().texture = (Texture)Resources.Load("Textures/cursor_default");
					}
				}
			}
			else
			{
				cursor.GetComponent<RawImage>().texture = (Texture)Resources.Load("Textures/cursor_hand");
			}
		}
		else
		{
			cursor.GetComponent<RawImage>().texture = (Texture)Resources.Load("Textures/cursor_hand");
		}

		if (wave >= 0)
		{
			float[] waveArray = null;

			// Clamps the wave index to the table, e.g. wave 12 uses the last entry {10, 1}.
			if (wave < waves.length)
			{
				waveArray = (float[])waves[wave];
			}
			else
			{
				waveArray = (float[])waves[waves.length - 1];
			}

			int total = (int)waveArray[0];
			float interval = waveArray[1];

			if (waving)
			{
				meteorTimer = meteorTimer + Time.deltaTime;

				if (meteorTimer >= meteorTarget)
				{
					meteorTimer = 0;
					// With interval 2 the next gap is drawn from 1.5 to 3 seconds.
					meteorTarget = Random.Range(interval - 0.5f, interval + 1);
					createMeteor();

					// Hard mode spawns two meteors per timer event, but only one event is counted
					// in meteorShot.
					if (difficulty == "hard") createMeteor();

					// The check comes before the increment, so with total 4 the wave ends on the
					// sixth spawn event, when meteorShot 5 > 4.
					if (meteorShot > total)
					{
						print("Wave end!");
						waving = false;
					}

					meteorShot++;
				}
			}
			else
			{
				// The next wave starts only after every meteor child is destroyed; each lot's
				// first child is taken as its structure and paid according to its name, with
				// unknown names earning 0.
				if (meteors.transform.childCount == 0)
				{
					GameObject lots = GameObject.Find("lots");

					for (int b = 0; b < lots.transform.childCount; b++)
					{
						Transform lot = lots.transform.GetChild(b);

						if (lot.transform.childCount > 0)
						{
							Transform structure = lot.transform.GetChild(0);

							int value = 0;
							if (difficulty == "hard")
							{
								if (structure.name == "forest") value = 5;
								if (structure.name == "city") value = 20;
								if (structure.name == "lab") value = 30;
							}
							else
							{
								if (structure.name == "forest") value = 2;
								if (structure.name == "city") value = 10;
								if (structure.name == "lab") value = 20;
							}


							GameObject techObject = (GameObject)Instantiate(Resources.Load("Prefabs/tech"), new Vector3(0, 0, 0), Quaternion.identity);
							techObject.name = "techGet";
							techObject.transform.SetParent(ui.transform, false);
							techObject.GetComponent<tech_code>().target = structure;
							techObject.GetComponent<tech_code>().value = value;
						}
					}

					nextWave();
				}
			}
		}

		if (!gameOver)
		{
			if (gameStarted)
			{
				// Moves field of view a fifth of the way to 75 each frame, e.g. 120 becomes 111,
				// which also lets shake settle back.
				Camera.main.fieldOfView -= (Camera.main.fieldOfView - 75) / 5;
			}
			else
			{
				Camera.main.fieldOfView -= (Camera.main.fieldOfView - 90) / 5;
			}
		}

		if (gameStarted && !gameOver)
		{
			// Escape, P or the controller's Command button toggles pause by freezing time scale
			// and muting all audio.
			if (gamepad.playerActions.Pause.WasPressed || Input.GetKeyDown("escape") || Input.GetKeyDown("p"))
			{
				if (gamePaused)
				{
					gamePaused = false;
					Time.timeScale = 1;
					AudioListener.volume = 1;
				}
				else
				{
					gamePaused = true;
					Time.timeScale = 0;
					AudioListener.volume = 0;
				}
			}

			if (Input.GetKeyDown("e") && gamePaused) Application.Quit();
		}

		if (gameOver)
		{
			ui.active = false;
			// Moves time scale one hundredth of the way toward timeTarget each frame; below 0.1
			// the end scene for the outcome is loaded, and setting timeTarget to -1 keeps that
			// load from repeating.
			Time.timeScale -= (Time.timeScale - timeTarget) / 100;

			if (timeTarget != -1 && Time.timeScale < 0.1f)
			{
				timeTarget = -1;

				if (overType == "win")
				{
					UnityEngine.SceneManagement.SceneManager.LoadScene("end_good");
				}
				else
				{
					UnityEngine.SceneManagement.SceneManager.LoadScene("end_bad");
				}
			}

			// Each frame of game over pins the planet and camera holder orientations; a win also
			// tilts the planet and enables particles.
			Transform planet = GameObject.Find("planet").transform;
			Transform cameraHolder = GameObject.Find("cameraHolder").transform;
			if (overType == "win")
			{
				particles.active = true;
				planet.transform.eulerAngles = new Vector3(-70, 0, 0);
				cameraHolder.transform.eulerAngles = new Vector3(0, 0, 0);
			}
			else
			{
				planet.transform.eulerAngles = new Vector3(0, 0, 0);
				cameraHolder.transform.eulerAngles = new Vector3(0, 0, 0);
			}
			Camera.main.fieldOfView -= (Camera.main.fieldOfView - 50) / 60;
		}


		ui_pause.active = gamePaused;

		// Controller face buttons buy the four structure types while playing, and on the title
		// screen Buy1 and Buy2 pick easy or hard.
		if (gameStarted && !gamePaused)
		{
			if (gamepad.playerActions.Buy1.WasPressed) shop.buyItem("forest");
			if (gamepad.playerActions.Buy2.WasPressed) shop.buyItem("city");
			if (gamepad.playerActions.Buy3.WasPressed) shop.buyItem("lab");
			if (gamepad.playerActions.Buy4.WasPressed) shop.buyItem("space");
		}

		if (!gameStarted)
		{
			if (gamepad.playerActions.Buy1.WasPressed) gameStart("easy");
			if (gamepad.playerActions.Buy2.WasPressed) gameStart("hard");
		}
	}

	/// <summary>
	/// Sets field of view to 75 plus a random offset within plus or minus amount; Update's easing
	/// pulls it back.
	/// </summary>
	public static void shake(float amount)
	{
		Camera.main.fieldOfView = 75 + Random.Range(-amount, amount);
	}

	public virtual void Tick()
	{
		if (wave == -1 && tick >= 2)
		{
			nextWave();
			tick = 0;
		}

		tick++;
	}

	public virtual void createMeteor()
	{
		// Meteors are parented under meteors so the wave logic can count them; the random rotation
		// sets the direction they approach from.
		GameObject meteor = (GameObject)Instantiate(Resources.Load("Prefabs/meteor"), new Vector3(0, 0, 0), Quaternion.identity);
		meteor.transform.SetParent(meteors.transform);
		meteor.transform.rotation = Random.rotation;
		meteor.name = "meteor";

		_sound.playSound("Audio/radar", new Hashtable
		{
			{ "pitchOffset", true },
			{ "volume", 0.25f }
		});
	}

	public virtual void nextWave()
	{
		meteorShot = 0;
		_sound.playSound("Audio/wave", new Hashtable
		{
			{ "volume", 0.5f }
		});
		wave++;
		waving = true;

		GameObject nextWaveText = (GameObject)Instantiate(Resources.Load("Prefabs/next_wave"), new Vector3(0, 0, 0), Quaternion.identity);
		nextWaveText.transform.SetParent(ui.transform, false);
	}
}
