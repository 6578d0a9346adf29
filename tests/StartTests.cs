/*
 * Drives the scene 0 menu and the start of scene 1. The tests cover the menu with and without
 * saved PlayerPrefs, a new game's level, reserves and colonists, the leader choice, and the layout
 * LosowaMapa gives the map tiles. Menu picks windows by child index: 0 holds Kontynuacja, 1 is the
 * overwrite prompt, 3 shows the per-level text and 4 is the game type.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The menu, a new game, the leader's choice and the map, as the start builds them.
public class StartTests : Play
{
	static Transform Menu(int window) => GameObject.Find("Menu").transform.GetChild(window);

	[Fact]
	public void MenuWithoutSaveHidesContinueAndGoesStraightToTheGameType()
	{
		Scene(0);
		Assert.False(Menu(0).Find("Kontynuacja").gameObject.activeSelf);
		Press("NowaGra");
		Assert.True(Menu(4).gameObject.activeSelf);
		Key(KeyCode.Escape);
		Assert.True(Menu(0).gameObject.activeSelf);
		Assert.False(Menu(4).gameObject.activeSelf);
		bool quit = false;
		// The handler is attached before Wyjscie, so the quitting event is observed.
		Application.quitting += () => quit = true;
		Press("Wyjscie");
		Assert.True(quit);
	}

	[Fact]
	public void MenuWithSaveOffersContinueAndAsksBeforeOverwriting()
	{
		PlayerPrefs.SetInt("Dzien", 3);
		PlayerPrefs.SetInt("Dzien2", 5);
		Scene(0);
		Assert.True(Menu(0).Find("Kontynuacja").gameObject.activeSelf);
		Assert.Contains("Normal:\t\t5", Menu(3).GetChild(0).GetComponent<Text>().text);
		Press("NowaGra");
		Assert.True(Menu(1).gameObject.activeSelf);
		Press("Nadpisz");
		// Nadpisz resets the saved Dzien to 0 before NowaRozgrywka is shown.
		Assert.Equal(0, PlayerPrefs.GetInt("Dzien"));
		Assert.True(Shown("NowaRozgrywka"));
	}

	[Fact]
	public void NewGameSetsTheLevelReservesAndFourColonistsHousedUpToTheLimit()
	{
		Scene(1);
		Assert.True(Shown("NowaRozgrywka"));
		Press("NowaGra", "2");
		Panel panel = Panel;
		Assert.Equal(2, panel.poziom);
		Assert.Equal(new[] { 0, 2, 3, 0, 0, 10, 8, 0 }, panel.rezerwy);
		Assert.Equal(4, panel.druzyna.Select(c => Data(c).imie).Distinct().Count());
		// Four colonists and a first building holding three leave exactly one homeless, marked by
		// effect (9, 1).
		Assert.Equal(3, panel.swiat.Find("Budynki").GetChild(0).GetComponent<Zawartosc>().zawarte.Count);
		GameObject homeless = Assert.Single(panel.bezdomni);
		Assert.Contains(new Vector2(9, 1), Data(homeless).efekty);
	}

	[Fact]
	public void TheChosenLeaderLeadsWithHalfHisMorale()
	{
		Scene(1);
		Press("NowaGra", "1");
		Text choice = GameObject.Find("WyborLidera(Clone)").GetComponentsInChildren<Text>()[0];
		Assert.Equal("Health: 100\nMorale: 100", choice.text);
		GameObject first = Panel.druzynaWolni[0];
		Key(KeyCode.D);
		GameObject shown = Panel.druzynaWolni[1];
		Press("UstawLidera");
		Panel panel = Panel;
		Assert.Same(shown, panel.lider);
		Assert.NotSame(first, panel.lider);
		// Morale starts at 100 in the choice window, so the new leader's 50 is half.
		Assert.Equal(50, Data(shown).stan[1]);
		Assert.Contains(new Vector2(9, 2), Data(shown).efekty);
		Assert.Same(shown, panel.druzyna[0]);
		Assert.True(Shown("Glowna"));
	}

	[Fact]
	public void RandomMapLaysTilesOffTheSkippedRowsAndDropsTheTemplate()
	{
		Scene(1);
		Transform tiles = Window("Glowna").Find("Mapa").GetChild(0).GetChild(0);
		Assert.True(tiles.childCount > 100);
		Assert.Null(tiles.Find("Plytka"));
		// Integer division by 200 gives a column number that is never a multiple of three. For
		// example, x = 400 gives 2 and passes, while x = 600 gives 3 and would fail.
		for (int i = 1; i < tiles.childCount; i++) Assert.NotEqual(0, Mathf.Abs((int)tiles.GetChild(i).localPosition.x / 200) % 3);
	}

	[Fact]
	public void FixedMapIsScaledDownAndFarTilesRemoved()
	{
		var map = new GameObject("Mapa", typeof(RectTransform));
		foreach (float y in new[] { 600f, 3000f })
		{
			var tile = new GameObject("Plytka", typeof(RectTransform), typeof(Image));
			tile.transform.SetParent(map.transform);
			tile.transform.localPosition = new Vector2(300, y);
			((RectTransform)tile.transform).sizeDelta = new Vector2(90, 90);
		}
		map.AddComponent<LosowaMapa>();
		Player.Frames(2);
		RectTransform near = (RectTransform)Assert.Single(Enumerable.Range(0, map.transform.childCount).Select(i => map.transform.GetChild(i)));
		// Dividing by three: (300, 600) becomes (100, 200) and size 90 becomes 30, while the tile
		// at y = 3000 is removed.
		Assert.Equal(new Vector3(100, 200, 0), near.localPosition);
		Assert.Equal(new Vector2(30, 30), near.sizeDelta);
	}
}
