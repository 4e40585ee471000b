/*
 * Spins the target with a decaying angular speed fed by right-drag, the controller's camera stick,
 * and a constant push on the title screen, and eases the halo's up axis toward the camera.
 */
using UnityEngine;

[System.Serializable]
public class orbit : MonoBehaviour
{
	public Transform target;
	private float speed = 1000;
	private float speedX;
	private float speedY;
	public GameObject halo;

	public virtual void Update()
	{
		if (@global.gameStarted && Input.GetMouseButton(1))
		{
			speedX += Input.GetAxis("Mouse X") * speed * Time.deltaTime;
			speedY -= Input.GetAxis("Mouse Y") * speed * Time.deltaTime;
		}

		if (@global.gameStarted && !@global.gamePaused)
		{
			speedX -= gamepad.playerActions.CameraX.Value * (speed / 2) * Time.deltaTime;
			speedY -= gamepad.playerActions.CameraY.Value * (speed / 2) * Time.deltaTime;
		}

		target.Rotate(Vector3.right * speedY * Time.deltaTime);
		target.Rotate(Vector3.up * speedX * Time.deltaTime);

		// Multiplying by 0.95 each frame damps the spin; without it the speed would keep growing.
		speedX *= 0.95f;
		speedY *= 0.95f;

		if (!@global.gamePaused) halo.transform.up -= (halo.transform.up - (Camera.main.transform.position - halo.transform.position)) / 50;

		if (!@global.gameStarted)
		{
			speedX += 1;
			speedY += 1;
		}
	}
}
