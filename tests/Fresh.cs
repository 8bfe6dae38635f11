using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game keeps its state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test's game afresh: the statics of the game and of the stand-ins back at their first
/// values, a playerprefs file of its own, and the log captured.
/// </summary>
static class Fresh
{
	static readonly Type[] s_types = { typeof(SaveGame), typeof(ArrowHit), typeof(Engine), typeof(Time), typeof(Application),
		typeof(Social), typeof(GooglePlayGames.PlayGamesPlatform), typeof(UniRate), typeof(FlurryWrapper), typeof(Store) };
	static readonly (FieldInfo field, object value)[] s_first = s_types
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToArray();
	static StringWriter s_log;

	/// <summary>Resets, with the playerprefs file holding the given key=value pairs.</summary>
	public static void Reset(string prefs = "")
	{
		foreach (var (field, value) in s_first) field.SetValue(null, value is IList ? Activator.CreateInstance(field.FieldType) : value);
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "archery-test-prefs.txt");
		File.WriteAllText(PlayerPrefs.path, prefs.Replace(' ', '\n'));
		Console.SetOut(s_log = new StringWriter());
	}

	public static Game Start(string prefs = "")
	{
		Reset(prefs);
		return new Game();
	}

	public static string Log { get { return s_log.ToString(); } }
	public static bool Open(string name) { return GameObject.Find(name) != null; }
	public static string Text(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }

	public static void Run(this Game game, params string[] commands)
	{
		foreach (string command in commands) game.Run(command);
	}
}
