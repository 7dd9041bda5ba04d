using System;
using System.IO;
using Play;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test: a fresh engine with the host's scene and prefab lists, and an empty PlayerPrefs file of its own.</summary>
public abstract class GameTest : IDisposable
{
	readonly string m_prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS", m_prefs);
	}

	/// <summary>Starts the game at a scene, as the host does.</summary>
	protected static void Start(string scene) { Host.Start(scene); }

	protected static void Wait(float seconds) { Engine.Run(seconds); }

	public void Dispose()
	{
		File.Delete(m_prefs);
	}
}
