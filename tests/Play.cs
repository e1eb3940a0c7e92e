using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from cleared PlayerPrefs and an empty scene, and plays as a user would: the
/// example's scene builders and typed commands, with what is printed kept for asserts.
/// </summary>
public abstract class Play
{
	readonly StringWriter output = new StringWriter();

	protected Play()
	{
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "bike-race-test-prefs.json");
		PlayerPrefs.DeleteAll();
		Engine.Reset();
		Console.SetOut(output);
	}

	protected void Start(string scene, params string[] commands)
	{
		Host.Start(scene);
		Engine.Step();
		Do(commands);
	}

	protected void Do(params string[] commands)
	{
		foreach (string command in commands) Host.Execute(command);
	}

	/// <summary>Init, then the Splash's logo, to the garage.</summary>
	protected void StartGame(params string[] commands) { Start("Init", "run 7"); Do(commands); }

	protected static GameObject Find(string name) { return Host.Find(name); }
	protected static T Get<T>(string name) { return Find(name).GetComponent<T>(); }
	protected static string Text(string name) { return Get<Text>(name).text; }
	protected static string Scene { get { return SceneManager.GetActiveScene().name; } }
	protected static int Pref(string key) { return PlayerPrefs.GetInt(key, 0); }

	/// <summary>What was printed since the last call.</summary>
	protected string Printed()
	{
		string text = output.ToString();
		output.GetStringBuilder().Clear();
		return text;
	}

	/// <summary>From the garage, rides Level1 on the racing line at that throttle until the finish
	/// screen.</summary>
	protected void Race(string throttle, bool boost = false)
	{
		StartGame("click Utils LoadScene Level1", "run 4", "click GuiConnector BikeSteer 0.5",
			"click GuiConnector BikeAccelForward " + throttle, "click GuiConnector BikeShift " + boost);
		for (int i = 0; i < 150 && !Find("FinishGui"); i++) Do("run 1");
	}
}
