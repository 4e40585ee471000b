// The host: does Unity's part for the game. It builds the scenes, then reads standard input, one line a frame,
// runs the frame and prints what the screen would show: the scene's name and the text of every active Text.
using System.Collections.Generic;
using System.Linq;
using InControl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Reads until standard input ends or the game sets Application.quit, answering each line with
	/// Play's output, then prints quit in both cases.
	/// </summary>
	public static void Main()
	{
		Scenes.Build();
		string line;
		while (!Application.quit && (line = System.Console.ReadLine()) != null) System.Console.WriteLine(Play(line));
		System.Console.WriteLine("quit");
	}

	// Words: key:NAME, pad:CONTROL, mouse:BUTTON:DX:DY, ui, click:NAME[:I], wait:N, tree.
	public static string Play(string line)
	{
		var keys = new List<string>();
		var controls = new List<InputControlType>();
		var clicks = new List<string[]>();
		float dx = 0, dy = 0;
		int wait = 0;
		bool tree = false;
		// The UI flag is cleared at the start of every line, so a ui word holds only for the first
		// frame of the line that names it.
		EventSystem.current.pointerOverUI = false;
		foreach (string word in line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries))
		{
			string[] p = word.Split(':');
			if (p[0] == "key") keys.Add(p[1]);
			if (p[0] == "pad") controls.Add(System.Enum.Parse<InputControlType>(p[1]));
			if (p[0] == "mouse")
			{
				// A mouse button counts as a key named mouse plus the button, and moves add up:
				// mouse:0:5:-2 mouse:0:1:0 holds mouse0 and moves by 6 and -2.
				keys.Add("mouse" + p[1]);
				dx += float.Parse(p[2]);
				dy += float.Parse(p[3]);
			}
			if (p[0] == "ui") EventSystem.current.pointerOverUI = true;
			if (p[0] == "click") clicks.Add(p);
			if (p[0] == "wait") wait = int.Parse(p[1]);
			if (p[0] == "tree") tree = true;
		}

		Input.Set(keys, dx, dy);
		InputDevice.Set(controls);
		foreach (string[] p in clicks)
			Engine.All().Select(g => g.GetComponent<Button>()).Where(b => b != null && b.name == p[1]).ElementAtOrDefault(p.Length > 2 ? int.Parse(p[2]) - 1 : 0)?.Press();
		Engine.Frame();
		// wait:N adds N frames with all keys, pad controls and the UI flag released, stopping
		// early once the game quits; the last wait word on a line wins.
		for (int i = 0; i < wait && !Application.quit; i++)
		{
			Input.Set(new string[0], 0, 0);
			InputDevice.Set(new InputControlType[0]);
			EventSystem.current.pointerOverUI = false;
			Engine.Frame();
		}

		string screen = string.Join(" | ", Engine.All().Select(g => g.GetComponent<Text>()).Where(t => t != null).Select(t => t.text).Prepend(Engine.scene));
		return tree ? string.Join("\n", Engine.All().Select(Describe).Append(screen)) : screen;
	}

	static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

	static string Describe(GameObject g)
	{
		Text text = g.GetComponent<Text>();
		RawImage image = g.GetComponent<RawImage>();
		return Path(g.transform) + " position " + g.transform.position + " rotation " + g.transform.eulerAngles + " scale " + g.transform.localScale
			+ " [" + string.Join(", ", g.GetComponents<Component>().Skip(1).Select(c => c.GetType().Name)) + "]"
			+ (text != null ? " text \"" + text.text + "\" alpha " + text.color.a : "")
			+ (image != null ? " texture " + image.texture?.name + " alpha " + image.color.a : "");
	}
}
