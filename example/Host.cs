using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The player's part: starts a scene and carries out the typed commands.
/// </summary>
public static class Host
{
	const string Help = "commands: click OBJECT METHOD [VALUE] | run SECONDS | show | gizmos | quit";

	/// <summary>Clears everything, then loads the scene; each later load builds its scene too.</summary>
	public static void Start(string scene)
	{
		Engine.Reset();
		SceneManager.sceneLoaded -= Build;
		SceneManager.sceneLoaded += Build;
		Engine.Load(scene);
	}

	static void Build(Scene scene, LoadSceneMode mode) { Scenes.Build(scene.name); }

	/// <summary>One command; false for quit.</summary>
	public static bool Execute(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length >= 3 && words[0] == "click")
			Click(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
		else if (words.Length == 2 && words[0] == "run" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
			Engine.Run(seconds);
		else if (line.Trim() == "show")
			Show();
		else if (line.Trim() == "gizmos")
			Engine.DrawGizmos();
		else if (line.Trim() == "quit")
			return false;
		else if (words.Length > 0)
			Console.WriteLine(Help);
		return true;
	}

	public static GameObject Find(string name)
	{
		return Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
	}

	/// <summary>What a wired button, toggle, slider or dropdown calls, handled in a frame's input
	/// as in Unity. A button that is not interactable takes no click; a dropdown takes the picked
	/// option's index as its value; SetActive is the GameObject's own.</summary>
	static void Click(string name, string method, string value)
	{
		Engine.Step(() =>
		{
			GameObject go = Find(name);
			Button button = go ? go.GetComponent<Button>() : null;
			Dropdown dropdown = go ? go.GetComponent<Dropdown>() : null;
			if (go == null)
				Console.WriteLine("no active object " + name);
			else if (button && !button.interactable)
				Console.WriteLine(name + " is not interactable");
			else if (method == "SetActive")
				go.SetActive(bool.Parse(value));
			else if (dropdown && value != null)
			{
				dropdown.value = int.Parse(value);
				go.SendMessage(method);
			}
			else
				go.SendMessage(method, value);
		});
	}

	/// <summary>Each object active in the hierarchy, indented under its parent, then the skybox.</summary>
	static void Show()
	{
		foreach (GameObject go in Engine.Objects)
			if (go.transform.parent == null) Show(go.transform, "");
		Console.WriteLine("skybox: " + (RenderSettings.skybox ? RenderSettings.skybox.name : "none"));
	}

	static void Show(Transform t, string indent)
	{
		GameObject go = t.gameObject;
		if (!go.activeSelf) return;
		string line = indent + go.name;
		Text text = go.GetComponent<Text>();
		Button button = go.GetComponent<Button>();
		Image image = go.GetComponent<Image>();
		Renderer renderer = go.GetComponent<Renderer>();
		if (text) line += " text=\"" + text.text + "\"";
		if (button) line += " interactable=" + button.interactable;
		if (image) line += " color=" + image.color;
		if (renderer) line += " material=" + (renderer.material ? renderer.material.name : "none");
		Vector3 facing = t.TransformDirection(Vector3.forward);
		if (t.position.magnitude > 0.001f || (facing - Vector3.forward).magnitude > 0.001f)
			line += " at " + t.position + " facing " + facing;
		Console.WriteLine(line);
		for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), indent + "  ");
	}
}
