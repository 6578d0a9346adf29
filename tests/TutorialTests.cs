/*
 * Opens the tutorial from the menu and reads each message from Okno's Napis, paging with
 * ZakonczOkno. It checks the four-message story, skips ahead, and places a barricade by clicking
 * world points.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The tutorial from the menu's button: its story and its first building, placed with a click.
public class TutorialTests : Play
{
	static string Message => Window("Okno").Find("Napis").GetComponent<Text>().text;

	static void Click(float x, float y, float z)
	{
		// The world point is projected through the main camera, and five frames let the click take
		// effect.
		Input.Click(Camera.main.WorldToScreenPoint(new Vector3(x, y, z)));
		Player.Frames(5);
	}

	static void Next(string message)
	{
		// Paging stops after 60 presses without asserting, so a missing message fails a later
		// check.
		for (int i = 0; i < 60 && !Message.StartsWith(message); i++) Press("ZakonczOkno");
	}

	[Fact]
	public void TheStoryComesBeforeTheColonyAndTheBarricadeStandsWhereClicked()
	{
		Scene(0);
		Press("Samouczek");
		Player.Frames(5);
		Assert.StartsWith("Welcome in tutorial", Message);
		Press("ZakonczOkno");
		Assert.True(Shown("Historia"));
		Press("Historia", "true");
		var story = new List<string>();
		for (; !Message.StartsWith("This place is your colony") && story.Count < 9; Press("ZakonczOkno")) story.Add(Message);
		Assert.Equal(4, story.Count);
		Assert.StartsWith("Close future", story[0]);
		Assert.Equal("The End", story[3]);

		Next("If you know everything");
		Key(KeyCode.Escape);
		Next("We will skip phase");
		Press("ZakonczOkno");
		Transform barricades = GameObject.Find("Swiat").transform.GetChild(1);
		// A click at x = 43 opens no building panel. A click at x = 44 does, and the barricade
		// appears only after ZakonczOkno.
		Click(43, 0, 38);
		Assert.False(Window("Budowanie").GetChild(0).gameObject.activeSelf);
		Click(44, 0, 38);
		Assert.True(Shown("Budowanie") && Window("Budowanie").GetChild(0).gameObject.activeSelf);
		Assert.Equal(0, barricades.childCount);
		Press("ZakonczOkno");
		Assert.Equal(1, barricades.childCount);
		Assert.Equal(new Vector3(44, 0, 38), barricades.GetChild(0).position);
	}
}
