/*
 * Defines the controller action set and creates one shared instance of it. PlayerActions registers
 * named actions for rotating, camera movement, four purchase slots and pause, and pairs opposite
 * directions into one-axis actions. The gamepad component's Start builds the set, binds each
 * action to a default controller input, and stores it in a static field that other components read
 * every frame, so those readers depend on this Start having already run.
 */
using UnityEngine;
using InControl;

[System.Serializable]
public class PlayerActions : PlayerActionSet
{
    public PlayerAction RotateLeft;
    public PlayerAction RotateRight;
    public PlayerAction RotateUp;
    public PlayerAction RotateDown;
    /// <summary>
    /// Combines RotateLeft and RotateRight into one signed axis; InControl treats the first action
    /// as the negative side and the second as the positive.
    /// </summary>
    public PlayerOneAxisAction RotateX;
    public PlayerOneAxisAction RotateY;
    public PlayerAction CameraLeft;
    public PlayerAction CameraRight;
    public PlayerAction CameraUp;
    public PlayerAction CameraDown;
    public PlayerOneAxisAction CameraX;
    public PlayerOneAxisAction CameraY;
    public PlayerAction Buy1;
    public PlayerAction Buy2;
    public PlayerAction Buy3;
    public PlayerAction Buy4;
	public PlayerAction Pause;

    /// <summary>
    /// Each string passed to CreatePlayerAction names the action inside the set; each axis action
    /// is built only after both of its halves exist.
    /// </summary>
    public PlayerActions()
    {
        RotateLeft = CreatePlayerAction("RotateLeft");
        RotateRight = CreatePlayerAction("RotateRight");
        RotateUp = CreatePlayerAction("RotateUp");
        RotateDown = CreatePlayerAction("RotateDown");
        RotateX = CreateOneAxisPlayerAction(RotateLeft, RotateRight);
        RotateY = CreateOneAxisPlayerAction(RotateUp, RotateDown);

		CameraLeft = CreatePlayerAction("CameraLeft");
        CameraRight = CreatePlayerAction("CameraRight");
        CameraUp = CreatePlayerAction("CameraUp");
        CameraDown = CreatePlayerAction("CameraDown");
        CameraX = CreateOneAxisPlayerAction(CameraLeft, CameraRight);
        CameraY = CreateOneAxisPlayerAction(CameraUp, CameraDown);

        Buy1 = CreatePlayerAction("Buy1");
        Buy2 = CreatePlayerAction("Buy2");
        Buy3 = CreatePlayerAction("Buy3");
        Buy4 = CreatePlayerAction("Buy4");
		Pause = CreatePlayerAction("Pause");
    }
}


[System.Serializable]
public class gamepad : MonoBehaviour
{
    /// <summary>
    /// Null until Start runs; global and orbit dereference it in Update, so this component must be
    /// present in the scene.
    /// </summary>
    public static PlayerActions playerActions;

    public virtual void Start()
    {
        playerActions = new PlayerActions();
        playerActions.RotateLeft.AddDefaultBinding(InputControlType.LeftStickLeft);
        playerActions.RotateRight.AddDefaultBinding(InputControlType.LeftStickRight);
        playerActions.RotateUp.AddDefaultBinding(InputControlType.LeftStickUp);
        playerActions.RotateDown.AddDefaultBinding(InputControlType.LeftStickDown);

		playerActions.CameraLeft.AddDefaultBinding(InputControlType.RightStickLeft);
		playerActions.CameraRight.AddDefaultBinding(InputControlType.RightStickRight);
		playerActions.CameraUp.AddDefaultBinding(InputControlType.RightStickUp);
		playerActions.CameraDown.AddDefaultBinding(InputControlType.RightStickDown);

		playerActions.Buy1.AddDefaultBinding(InputControlType.Action1);
		playerActions.Buy2.AddDefaultBinding(InputControlType.Action2);
		playerActions.Buy3.AddDefaultBinding(InputControlType.Action3);
		playerActions.Buy4.AddDefaultBinding(InputControlType.Action4);
		playerActions.Pause.AddDefaultBinding(InputControlType.Command);
    }
}
