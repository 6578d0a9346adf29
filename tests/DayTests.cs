using System.Linq;
using UnityEngine;
using Xunit;

// A day on the main screen: Komendy's windows as a player presses them, the end of the turn and the night.
public class DayTests : Play
{
	[Fact]
	public void AFreeWeaponGoesToTheMemberInFocus()
	{
		NewGame();
		Panel panel = Panel;
		panel.bronie[4] = 1;
		Press("OknoDruzyna");
		Assert.Equal(new Vector3(0, 0, -3), panel.komendy.kamera.position);
		Assert.False(panel.swiat.gameObject.activeSelf);
		GameObject focus = panel.druzynaWolni[0];
		Assert.Equal(Data(focus).imie, Text("Druzyna", "Imie"));
		foreach (GameObject member in panel.druzyna) Assert.Contains(Data(member).imie + " - Health: ", Text("Druzyna", "Opis"));
		Press("OknoBronieEkwipunek");
		Press("OdswiezOknoBronie", "4");
		Assert.Equal(4, Data(focus).bron);
		Assert.Equal(0, panel.bronie[4]);
		Assert.True(focus.transform.Find("Bronie").GetChild(4).gameObject.activeSelf);
		Assert.Contains("Snajperka (0)", Text("BronieEkwipunek", "Opis"));
		Press("OdswiezOknoBronie", "3");
		Assert.Equal(4, Data(focus).bron);
		Assert.Equal(new[] { 0, 0, 0, 0, 0 }, panel.bronie);
		Press("Cofnij");
		Press("Cofnij");
		Assert.True(Shown("Glowna"));
		Assert.True(panel.swiat.gameObject.activeSelf);
		Assert.Equal(new Vector3(48, 7, 55), panel.komendy.kamera.position);
	}

	[Fact]
	public void OnlyAnArmedFreeMemberStandsGuard()
	{
		NewGame();
		Panel panel = Panel;
		Press("OknoObsadzanieCzlonkow", "44.3", "0", "42");
		Press("ObsadzanieCzlonkowDodaj");
		Assert.Empty(Defenders());
		GameObject armed = panel.druzynaWolni[2];
		Data(armed).bron = 1;
		panel.rezerwy[0] = 6;
		Press("OknoObsadzanieCzlonkow", "44.3", "0", "42");
		Assert.Equal("Strength: " + Data(armed).staty[1] + "\nAmmo: 6/1", Text("ObsadzanieCzlonkow", "Opis"));
		Press("ObsadzanieCzlonkowDodaj");
		Assert.Same(armed, Assert.Single(Defenders()));
		Assert.Equal(new Vector3(44, 0, 42), armed.transform.position);
		Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), armed.transform.localScale);
		Assert.DoesNotContain(armed, panel.druzynaWolni);
		Assert.True(Shown("Glowna"));
	}

	[Fact]
	public void StatusShowsReservesGarbageWeaponsAndMembers()
	{
		NewGame();
		Panel panel = Panel;
		panel.bronieIlosc = 3;
		panel.bronie[2] = 1;
		panel.rezerwy[7] = 4;
		Press("OknoStatus");
		Assert.Equal("Land research: 4\nBarricade: 3\nBarricade upgrade (level 1): 20\nCar (free 1/1): 8\nCar upgrade (fuel 5): 3", Text("Warsztat", "Opis"));
		Assert.Equal("Ammo: 0\nSpecial parts: 4\nWood: 6\nBooks: 0\nMedicines: 0\nFuel: 20\nFood: 16\nGarbage: 4/10\nWeapons: 3/1\nMembers: 4/3", Text("Status", "Surowce"));
	}

	[Fact]
	public void SentMembersDriveWhileACarAndFuelLastAndWalkOtherwise()
	{
		NewGame();
		Panel panel = Panel;
		panel.rezerwy[5] = 4;
		GameObject walker = panel.druzynaWolni[0];
		Press("OknoWysylka", "4");
		Assert.Equal("Risk: " + panel.ObliczRyzyko(Data(walker), 4) + "%", Text("Wysylka", "Zagrozenie"));
		Press("WysylkaDodaj");
		panel.rezerwy[5] = 7;
		GameObject driver = panel.druzynaWolni[0];
		Press("OknoWysylka", "2");
		Press("WysylkaDodaj");
		Assert.Equal(new[] { walker }, panel.czlonkowieSupermarket);
		Assert.Equal(new[] { driver }, panel.czlonkowieKomisariat);
		Assert.False(Data(walker).auto);
		Assert.True(Data(driver).auto);
		Assert.Equal(2, panel.rezerwy[5]);
		Assert.Equal(0, panel.wolneAuta);
		Assert.Equal(2, panel.druzynaWolni.Count);
	}

	[Fact]
	public void EndOfTurnShowsTheSummaryAndClosingItStartsTheNightThatSavesAndReloads()
	{
		NewGame();
		Panel panel = Panel;
		GameObject sent = panel.druzynaWolni[1];
		Press("OknoWysylka", "4");
		Press("WysylkaDodaj");
		int food = panel.rezerwy[6];
		EndTurn();
		Assert.True(Shown("Podsumowanie"));
		Assert.Contains("Food: ", Text("Podsumowanie", "Znalezione"));
		Assert.True(panel.rezerwy[6] > food);
		Assert.Empty(panel.czlonkowieSupermarket);
		Press("ZamknijPodsumowanie");
		AnswerUntil("Day 1");
		Assert.Contains("Game saved", Event);
		Until(() => Panel != panel);
		Player.Frames(10);
		Assert.Equal(2, Panel.dzien);
		Assert.Equal(1, PlayerPrefs.GetInt("Dzien"));
	}

	[Fact]
	public void NewcomersJoinAndAreHousedOrGoAway()
	{
		NewGame();
		Panel panel = Panel;
		panel.zyweRobale = 2;
		panel.komendy.RozpoczecieAkceptowaniePostaci();
		Assert.True(panel.faza);
		Assert.Contains("wants to join your colony", Event);
		Press("OknoAkcja", "0");
		GameObject joined = panel.druzyna.Last();
		Assert.Equal(5, panel.druzyna.Count);
		Assert.Contains(joined, panel.bezdomni);
		Press("OknoZakoncz");
		string refused = Event.Split(' ')[0];
		Press("OknoAkcja", "1");
		Assert.Equal(refused + " went away.", Event);
		Press("OknoZakoncz");
		Assert.Equal(5, panel.druzyna.Count);
		Assert.DoesNotContain(panel.druzyna, m => Data(m).imie == refused);
		Assert.False(panel.faza);
		Assert.Equal(0, panel.zyweRobale);
	}

	[Fact]
	public void ANewcomerIsDrawnWhenTheTeamHoldsEveryTrait()
	{
		NewGame();
		Panel panel = Panel;
		for (int x = 0; x < 4; x++)
			for (int y = 0; y < 10 && !string.IsNullOrEmpty(panel.zasoby.efekty[x, y]); y++)
			{
				GameObject member = new GameObject("Czlonek", typeof(Dane));
				member.SetActive(false);
				Data(member).efekty.Add(new Vector2(x, y));
				panel.druzyna.Add(member);
			}
		Assert.True(System.Threading.Tasks.Task.Run(() => panel.zasoby.WylosujCzlonek()).Wait(5000));
	}

	[Fact]
	public void TheSwarmRaisesTheRiskNearItsMarkerUntilItPasses()
	{
		NewGame();
		Panel panel = Panel;
		EndTurn();
		Press("ZamknijPodsumowanie");
		AnswerUntil("Day 1");
		Until(() => Panel != panel);
		Player.Frames(10);
		panel = Panel;
		int[] swarm = panel.wydarzenia.warunek;
		Transform map = panel.komendy.mapa.GetChild(0), marker = map.GetChild(2);
		Assert.True(marker.gameObject.activeSelf);
		Assert.Equal(new Vector3(swarm[1] * 200, swarm[2] * 200, 0), marker.localPosition);
		float[] distance = Enumerable.Range(4, 7).Select(i => Vector3.Distance(marker.localPosition, map.GetChild(i).localPosition)).ToArray();
		int[] risk = panel.miejsceZagrozenieRoj;
		Assert.Equal(System.Array.IndexOf(distance, distance.Min()), System.Array.IndexOf(risk, risk.Max()));
		Assert.True(risk.Max() > 0);
		EndTurn();
		Press("ZamknijPodsumowanie");
		AnswerUntil("Swarm");
		Assert.Equal(new int[7], panel.miejsceZagrozenieRoj);
	}
}
