// Stand-in for InControl, the gamepad library: the player actions that gamepad.cs binds, read from one gamepad
// (InputDevice) whose held controls the host sets each frame.
using System.Collections.Generic;

namespace InControl
{
	public enum InputControlType { LeftStickLeft, LeftStickRight, LeftStickUp, LeftStickDown, RightStickLeft, RightStickRight, RightStickUp, RightStickDown, Action1, Action2, Action3, Action4, Command }

	public static class InputDevice
	{
		internal static HashSet<InputControlType> held = new HashSet<InputControlType>(), last = new HashSet<InputControlType>();

		public static void Set(IEnumerable<InputControlType> controls)
		{
			last = held;
			held = new HashSet<InputControlType>(controls);
		}
	}

	public class PlayerAction
	{
		List<InputControlType> bindings = new List<InputControlType>();
		public void AddDefaultBinding(InputControlType control) => bindings.Add(control);
		/// <summary>
		/// Value here is only 0 or 1, whether any bound control is held; InControl reads sticks as
		/// analog, so half a tilt gives about 0.5.
		/// </summary>
		public float Value => bindings.Exists(InputDevice.held.Contains) ? 1 : 0;
		public bool WasPressed => Value > 0 && !bindings.Exists(InputDevice.last.Contains);
	}

	public class PlayerOneAxisAction
	{
		PlayerAction negative, positive;

		public PlayerOneAxisAction(PlayerAction negative, PlayerAction positive)
		{
			this.negative = negative;
			this.positive = positive;
		}

		public float Value => positive.Value - negative.Value;
	}

	public class PlayerActionSet
	{
		public PlayerAction CreatePlayerAction(string name) => new PlayerAction();
		public PlayerOneAxisAction CreateOneAxisPlayerAction(PlayerAction negative, PlayerAction positive) => new PlayerOneAxisAction(negative, positive);
	}
}
