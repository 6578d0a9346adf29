using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game as the console start does: its scenes, its frames and its button presses,
// each test in a working directory of its own (PlayerPrefs and plik.txt live there).
public abstract class Play : IDisposable
{
	/// <summary>
	/// Each test gets a fresh working directory and a fixed random seed, so one test's save or map
	/// never leaks into the next.
	/// </summary>
	protected Play()
	{
		Scenes.Register();
		string directory = Path.Combine(Path.GetTempPath(), "kolonia-" + Guid.NewGuid());
		Directory.CreateDirectory(directory);
		Directory.SetCurrentDirectory(directory);
		// Random map and colonist names come out the same on every run.
		UnityEngine.Random.InitState(7);
		// Time.timeScale is static and outlives a test, so it is set back to 1 here.
		Time.timeScale = 1;
		// Only errors raised during this test reach the check in Dispose.
		Player.errors.Clear();
	}

	// No script threw on the way.
	public void Dispose() => Assert.Empty(Player.errors);

	protected static void Scene(int index)
	{
		SceneManager.LoadScene(index);
		Player.Frames(5);
	}

	/// <summary>
	/// Needs at least one word, since the failure message reads words[0].
	/// </summary>
	protected static void Press(params string[] words)
	{
		Assert.True(Program.Press(words), words[0] + " answered by nothing");
		Player.Frames(5);
	}

	protected static void Key(KeyCode key)
	{
		Input.Press(key);
		Player.Frames(2);
	}

	/// <summary>
	/// The condition is checked once more after the loop, so one that turns true on the last frame
	/// still passes.
	/// </summary>
	protected static void Until(Func<bool> condition, int frames = 5000)
	{
		for (int i = 0; i < frames && !condition(); i++) Player.Frame();
		Assert.True(condition());
	}

	/// <summary>
	/// Looked up on every use; after a scene reload this is a new object.
	/// </summary>
	protected static Panel Panel => GameObject.FindGameObjectWithTag("GameController").GetComponent<Panel>();
	protected static Transform Window(string name) => GameObject.Find("Canvas").transform.Find(name);
	protected static bool Shown(string window) => Window(window).gameObject.activeSelf;
	protected static string Text(string window, string name) => Window(window).Find(name).GetComponent<Text>().text;
	protected static Dane Data(GameObject member) => member.GetComponent<Dane>();
	protected static string Event => Panel.wydarzenia.napis.text;

	// Day 1 of a new game on level 1, its leader chosen: the main screen.
	protected static void NewGame()
	{
		Scene(1);
		Press("NowaGra", "1");
		Press("UstawLidera");
	}

	// The player ends the turn from the status window, as Panel.auto does.
	protected static void EndTurn()
	{
		Press("OknoStatus");
		Press("UstawFunkcja", "ZakonczTure");
		Press("StartFunkcja");
	}

	// Answers the night's windows (no to every question) until the text holds the words.
	protected static void AnswerUntil(string words)
	{
		// Stops after 40 windows; the assert below fails if the words never appeared.
		for (int i = 0; i < 40 && !Event.Contains(words); i++)
		{
			if (Window("Wydarzenie").GetChild(1).gameObject.activeSelf) Press("OknoAkcja", "1");
			Press("OknoZakoncz");
		}
		Assert.Contains(words, Event);
	}

	protected static GameObject[] Defenders()
	{
		Transform post = Panel.swiat.Find("Obroncy");
		return Enumerable.Range(0, post.childCount).Select(i => post.GetChild(i).gameObject).ToArray();
	}
}
