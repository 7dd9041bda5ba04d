using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Play;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test: a fresh engine with the host's scene and prefab lists, an empty PlayerPrefs file of its own,
/// and the game's statics as a new start of the program has them.</summary>
public abstract class GameTest : IDisposable
{
	/// <summary>The game's static fields as they were before any test ran.</summary>
	static readonly (FieldInfo field, object value)[] s_firstStart = typeof(GameData).Assembly.GetTypes()
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		.Where(f => !f.IsLiteral && !f.IsInitOnly && !f.Name.Contains('<') && !f.DeclaringType.ContainsGenericParameters)
		.Select(f => (f, Copy(f.GetValue(null)))).ToArray();

	/// <summary>
	/// The Guid keeps each test's prefs file apart from every other test's.
	/// </summary>
	readonly string m_prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

	/// <summary>
	/// Arrays are cloned both when snapshotted and when restored, so a test writing into a static
	/// array changes neither the snapshot nor later tests.
	/// </summary>
	static object Copy(object value) { return value is Array a ? a.Clone() : value; }

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS", m_prefs);
		// Statics go back to their first-start values before Engine.Reset, so every test begins as
		// a fresh program start.
		foreach (var (field, value) in s_firstStart)
			field.SetValue(null, Copy(value));
		Engine.Reset();
	}

	/// <summary>Starts the game at a scene, as the host does.</summary>
	protected static void Start(string scene) { Host.Start(scene); }

	protected static void Wait(float seconds) { Engine.Run(seconds); }

	public void Dispose()
	{
		// Each test deletes its own prefs file once it has run.
		File.Delete(m_prefs);
	}
}
