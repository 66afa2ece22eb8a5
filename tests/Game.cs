using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the start as a new run of the program: an empty engine, the scripts' statics as at start-up,
/// the start's own levels, and its typed commands.
/// </summary>
static class Game
{
	public static StringWriter Output;
	static Dictionary<FieldInfo, object> initial;

	// A collection as it was at start-up: new, and empty or zeroed.
	static object Fresh(object value)
	{
		Array a = value as Array;
		if (a != null) return Array.CreateInstance(a.GetType().GetElementType(), Enumerable.Range(0, a.Rank).Select(a.GetLength).ToArray());
		return value is IList && value.GetType().IsGenericType ? Activator.CreateInstance(value.GetType()) : value;
	}

	public static void Load(int level)
	{
		Engine.Reset();
		Engine.Out = Output = new StringWriter();
		if (initial == null)
			initial = typeof(Grid).Assembly.GetTypes().Where(t => !t.Name.StartsWith("<"))
				.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				.Where(f => !f.IsLiteral && !f.IsInitOnly)
				.ToDictionary(f => f, f => { RuntimeHelpers.RunClassConstructor(f.DeclaringType.TypeHandle); return f.GetValue(null); });
		foreach (KeyValuePair<FieldInfo, object> f in initial) f.Key.SetValue(null, Fresh(f.Value));
		Levels.Register();
		Engine.LoadLevel(level);
	}

	// As the start does: the level, then its first frame.
	public static void Start(int level)
	{
		Load(level);
		Engine.Frame();
	}

	// Level 1 with a 10 x 3 maze carved and the player in it.
	public static void Maze()
	{
		Start(1);
		Run("click 10 x 3", "wait 1.5");
	}

	public static void Run(params string[] lines)
	{
		foreach (string line in lines) Program.Run(line);
	}

	// What the start prints for one command, a line each.
	public static string[] Print(string line)
	{
		Output.GetStringBuilder().Clear();
		Run(line);
		return Output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
	}

	public static string At(Vector3 v) { return FormattableString.Invariant($"{v.x} {v.y} {v.z}"); }
	public static void Move(Vector3 v) { Run("move " + At(v)); }
	public static void Look(Vector3 v) { Run("look " + At(v)); }

	public static int Walls(Transform cell) { return Enumerable.Range(0, cell.childCount).Count(i => cell.GetChild(i).name.StartsWith("Wall")); }
	public static GameObject Player { get { return GameObject.FindGameObjectWithTag("Player"); } }
	public static GameObject[] Named(string text) { return Engine.SceneObjects().Where(o => o.name.Contains(text)).ToArray(); }
	public static GameObject One(string name) { return Assert.Single(Named(name)); }
}
