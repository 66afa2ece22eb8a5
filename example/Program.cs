/*
 * Sets the invariant culture, registers the levels and picks the start level from the arguments.
 * All the words are joined and read as an index if numeric, otherwise as a level name, with 0 when
 * there are none. After the load it runs one frame, then hands each line of standard input to Run,
 * which turns it into engine calls. A FormatException or IndexOutOfRangeException from a badly
 * formed command prints "bad command", and the loop goes on.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: loads a level and runs frames on typed commands, one a line, until the input ends.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		// With the invariant culture, float parsing and the printing of vectors and colours use
		// dots whatever the machine's locale.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Levels.Register();
		string level = args.Length > 0 ? string.Join(" ", args) : "0";
		int index;
		if (!int.TryParse(level, out index)) index = Engine.LevelIndex(level);
		if (Engine.LevelName(index) == null)
		{
			Console.Error.WriteLine("No level " + level + ": give 0 to 3, or MainMenu, Maze, Generated Maze or Lobby.");
			Environment.Exit(1);
		}
		Engine.LoadLevel(index);
		Engine.Frame();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			try { Run(line); }
			catch (FormatException) { Engine.Out.WriteLine("bad command: " + line); }
			catch (IndexOutOfRangeException) { Engine.Out.WriteLine("bad command: " + line); }
		}
	}

	public static void Run(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		string command = words.Length > 0 ? words[0] : "", rest = words.Length > 1 ? words[1].Trim() : "";
		KeyCode key;
		// Loads is read before the command so that a load during it, such as Application.LoadLevel
		// at a frame's end, is caught below.
		int loads = Engine.Loads;
		switch (command)
		{
			case "": break;
			case "click": Engine.Click(rest); break;
			case "type":
				string[] field = rest.Split(new[] { ' ' }, 2);
				Engine.Type(int.Parse(field[0]), field.Length > 1 ? field[1] : "");
				break;
			case "press":
			case "hold":
			case "release":
				if (!Enum.TryParse(rest, out key)) { Engine.Out.WriteLine("no key " + rest); break; }
				if (command == "release") Engine.Release(key);
				else Engine.Press(key);
				// press keeps the key down for exactly one frame: the key goes down in the frame
				// run here, and the release takes effect in the next one. hold leaves it down
				// until release.
				if (command == "press") { Engine.Frame(); Engine.Release(key); }
				break;
			case "wait": Engine.Wait(float.Parse(rest, CultureInfo.InvariantCulture)); break;
			case "move":
			case "look":
				GameObject player = GameObject.FindGameObjectWithTag("Player");
				// move and look need three numbers; fewer throws IndexOutOfRangeException, which
				// Main reports as a bad command.
				float[] v = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
				if (player == null) Engine.Out.WriteLine("no Player yet");
				else if (command == "move") player.transform.position = new Vector3(v[0], v[1], v[2]);
				else player.transform.LookAt(new Vector3(v[0], v[1], v[2]));
				break;
			case "screen":
				foreach (string drawn in Engine.Drawn) Engine.Out.WriteLine(drawn);
				foreach (Behaviour b in UnityEngine.Object.FindObjectsOfType(typeof(Camera)).Concat(UnityEngine.Object.FindObjectsOfType(typeof(GUITexture))))
					if (b.enabled) Engine.Out.WriteLine((b is Camera ? "camera: " : "texture: ") + b.gameObject.name);
				if (Screen.lockCursor) Engine.Out.WriteLine("cursor locked");
				break;
			case "objects":
				foreach (GameObject o in Engine.SceneObjects().Where(o => o.name.Contains(rest)))
				{
					Renderer shown = o.GetComponentsInChildren<Renderer>().FirstOrDefault();
					Engine.Out.WriteLine(o.name + " " + o.transform.position + (shown == null ? "" : " " + shown.material.color));
				}
				break;
			default: Engine.Out.WriteLine("unknown command: " + command); break;
		}
		// A level loaded at the end of a frame draws its first frame at once, so that screen shows it.
		if (Engine.Loads != loads) Engine.Frame();
	}
}
