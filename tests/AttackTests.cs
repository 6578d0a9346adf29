using System.Linq;
using UnityEngine;
using Xunit;

// The aliens' attack from day 3: the count, the fight with and without guards, barricades and traps.
public class AttackTests : Play
{
	static Robal Alien(Vector3 position)
	{
		Robal alien = Object.Instantiate(Panel.robalModel, position, Quaternion.identity).GetComponent<Robal>();
		alien.panel = Panel;
		alien.wrogowie = new Transform[0];
		alien.zdrowie = 150;
		alien.obrazenia = 4;
		return alien;
	}

	static GameObject Build(GameObject[] kinds, int kind, string parent, Vector3 position)
	{
		GameObject built = Object.Instantiate(kinds[kind], position, Quaternion.identity);
		built.transform.SetParent(Panel.swiat.Find(parent));
		built.name = kinds[kind].name + kind + ";";
		return built;
	}

	[Fact]
	public void AliensComeFromDayThreeMoreAndBiggerWithLevelAndDays()
	{
		NewGame();
		Panel panel = Panel;
		panel.dzien = 2;
		Assert.Equal(new[] { 0, 0, 0, 0, 0 }, panel.IloscRobali(0));
		Assert.Equal(new[] { 1, 0, 0, 0, 0 }, panel.IloscRobali(1));
		panel.poziom = 3;
		panel.dzien = 6;
		Assert.Equal(new[] { 0, 1, 0, 0, 0 }, panel.IloscRobali(0));
	}

	[Fact]
	public void WithNobodyOnGuardAnAlienDestroysTheBase()
	{
		NewGame();
		Panel.dzien = 3;
		EndTurn();
		Until(() => Shown("Wydarzenie") && Event == "Defeat\n\nAliens destroyed your base.");
		Assert.Equal(0, PlayerPrefs.GetInt("Dzien"));
		Press("OknoZakoncz");
		Until(() => GameObject.Find("Menu"));
	}

	[Fact]
	public void ArmedGuardsKillEveryAlienAndSpendTheirAmmo()
	{
		NewGame();
		Panel panel = Panel;
		foreach (int x in new[] { 44, 46 })
		{
			Data(panel.druzynaWolni[0]).bron = 4;
			Press("OknoObsadzanieCzlonkow", x.ToString(), "0", "42");
			Press("ObsadzanieCzlonkowDodaj");
		}
		GameObject[] guards = Defenders();
		panel.rezerwy[0] = 1;
		panel.dzien = 3;
		EndTurn();
		Until(() => Shown("Podsumowanie"));
		Assert.Equal(0, panel.zyweRobale);
		Assert.Equal(0, panel.rezerwy[0]);
		Assert.Equal(new[] { guards[0] }, Defenders());
		Assert.Null(guards[0].GetComponent<BoxCollider>());
		Assert.False(guards[1].activeSelf);
		Assert.Null(guards[1].transform.parent);
	}

	[Fact]
	public void AGuardBittenByTwoAliensAtOnceDiesOnceAndHisWeaponComesBackOnce()
	{
		NewGame();
		Panel panel = Panel;
		Data(panel.druzynaWolni[0]).bron = 4;
		Press("OknoObsadzanieCzlonkow", "44", "0", "42");
		Press("ObsadzanieCzlonkowDodaj");
		GameObject guard = Defenders()[0];
		Data(guard).stan[0] = 0;
		BoxCollider box = guard.AddComponent<BoxCollider>();
		box.size = new Vector3(1, 2, 1);
		box.center = new Vector3(0, 1.5f, 0);
		int team = panel.druzyna.Count, free = panel.bronie[4];
		Alien(new Vector3(44, 0, 40));
		Alien(new Vector3(44, 0, 40));
		Until(() => !guard);
		Player.Frames(100);
		Assert.Equal(team - 1, panel.druzyna.Count);
		Assert.Equal(free + 1, panel.bronie[4]);
	}

	[Fact]
	public void ABittenBarricadeLosesHealthAndGoesAtZero()
	{
		NewGame();
		Barykada barricade = Build(Panel.barykady, 0, "Barykady", new Vector3(44, 0, 40)).GetComponent<Barykada>();
		barricade.zdrowie = 5;
		Robal alien = Alien(new Vector3(44, 0, 37));
		Until(() => barricade.zdrowie < 5);
		Assert.Equal(1, barricade.zdrowie);
		Until(() => !barricade.gameObject);
		Assert.Equal(140, alien.zdrowie);
	}

	[Fact]
	public void AnAlienTouchingAnotherWalksOn()
	{
		NewGame();
		Robal alien = Alien(new Vector3(44, 0, 20));
		Alien(new Vector3(44, 0, 20));
		Until(() => alien.transform.position.z > 25, 1000);
	}

	[Fact]
	public void SpikesHurtTheAlienAndTheNetHoldsIt()
	{
		NewGame();
		GameObject spikes = Build(Panel.pulapki, 1, "Pulapki", new Vector3(44, 0, 39));
		Robal alien = Alien(new Vector3(44, 0, 37));
		Until(() => alien.zdrowie < 150);
		Assert.Equal(149, alien.zdrowie);
		Until(() => !spikes);
		GameObject net = Build(Panel.pulapki, 0, "Pulapki", new Vector3(44, 0, alien.transform.position.z + 1.5f));
		Player.Frames(40);
		float held = alien.transform.position.z;
		Player.Frames(100);
		Assert.Equal(held, alien.transform.position.z);
		Until(() => !net);
		Until(() => alien.transform.position.z > held + 1);
	}
}
