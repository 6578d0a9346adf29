/*
 * Builds a colony by hand, saves it with Zapisz at night, reloads scene 1 and checks that the next
 * day comes back unchanged. Colony turns the saved state into one string: each druzyna member's
 * data, the lider and bezdomni names, the defenders, the children of Budynki, Barykady and
 * Pulapki, and Panel's counters and arrays. Any field the save drops or alters makes the two
 * strings differ. The test then checks that the day moved to 2 and that the menu offers
 * Kontynuacja.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The save written at night and the next day loaded from it.
public class SaveTests : Play
{
	/// <summary>
	/// childCount is read when the method is called, but each child is fetched only when the result
	/// is enumerated.
	/// </summary>
	static IEnumerable<Transform> Under(string name)
	{
		Transform parent = Panel.swiat.Find(name);
		return Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i));
	}

	/// <summary>
	/// Names are joined by single spaces in collection order, so members that come back reordered
	/// fail the comparison.
	/// </summary>
	static string Names(IEnumerable<GameObject> members) => string.Join(" ", members.Select(m => Data(m).imie));

	// Everything the save keeps, as text.
	static string Colony()
	{
		Panel p = Panel;
		// The last field is true only when bron is not negative and the Bronie child at that index
		// is active; the && keeps a negative bron away from GetChild.
		var lines = p.druzyna.Select(m => Data(m)).Select(d => string.Join(",", d.plec, d.bron, string.Join(" ", d.efekty), string.Join(" ", d.stan),
			string.Join(" ", d.staty), string.Join(" ", d.statyOryginalne), string.Join(" ", d.element), d.imie, d.kolorBluza.r, d.kolorBluza.g, d.kolorBluza.b,
			d.kolorCiala, d.kolorSpodnie.r, d.kolorSpodnie.g, d.kolorSpodnie.b, d.kolorWlosow, d.bron >= 0 && d.transform.Find("Bronie").GetChild(d.bron).gameObject.activeSelf)).ToList();
		lines.Add("leader " + Data(p.lider).imie + ", homeless " + Names(p.bezdomni));
		lines.AddRange(Defenders().Select(g => "guard " + Data(g).imie + g.transform.position));
		lines.AddRange(Under("Budynki").Select(b => b.name + b.position + Names(b.GetComponent<Zawartosc>().zawarte)));
		lines.AddRange(Under("Barykady").Select(b => b.name + b.position + b.GetComponent<Barykada>().zdrowie));
		lines.AddRange(Under("Pulapki").Select(t => t.name + t.position));
		// All counters and arrays share one space-separated line, so an array that changes length
		// shifts every value after it.
		lines.Add(string.Join(" ", p.bronie.Concat(new[] { p.bronieIlosc, p.limitSmieci, p.poziom, p.pancerzBarykada, p.poziomBarykada, p.iloscAut, p.spalaniePaliwa })
			.Concat(p.miejsceZagrozenie).Concat(p.rezerwy).Concat(p.wydarzenia.warunek)));
		return string.Join("\n", lines);
	}

	[Fact]
	public void TheNextDayComesBackAsItWasSavedLeaderIncluded()
	{
		Scene(1);
		Press("NowaGra", "1");
		// D moves the choice to druzynaWolni[1], so the leader is not the first colonist offered.
		Key(KeyCode.D);
		Press("UstawLidera");
		Panel panel = Panel;
		panel.bronie[2] = 1;
		Press("OknoDruzyna");
		Press("OknoBronieEkwipunek");
		Press("OdswiezOknoBronie", "2");
		// These two presses must leave exactly one entry in Defenders(), which is asserted before
		// saving.
		Press("OknoObsadzanieCzlonkow", "45", "0", "43");
		Press("ObsadzanieCzlonkowDodaj");
		GameObject barricade = Object.Instantiate(panel.barykady[0], new Vector3(48, 0, 41), Quaternion.identity);
		barricade.transform.SetParent(panel.swiat.Find("Barykady"));
		// The name is part of the snapshot, so the reloaded barricade must carry the same name.
		barricade.name = panel.barykady[0].name + "0;";
		barricade.GetComponent<Barykada>().zdrowie = 60;
		GameObject trap = Object.Instantiate(panel.pulapki[1], new Vector3(47, 0, 39), Quaternion.identity);
		trap.transform.SetParent(panel.swiat.Find("Pulapki"));
		trap.name = panel.pulapki[1].name + "1;";
		panel.bronie[3] = 2;
		panel.bronieIlosc = 3;
		panel.rezerwy[0] = 9;
		panel.miejsceZagrozenie[4] = 50;
		panel.wydarzenia.warunek = new[] { 0, 3, -2 };
		// The snapshot is taken after every change and before Zapisz, so it is what the save must
		// reproduce.
		string saved = Colony();
		Assert.Single(Defenders());
		Assert.Single(panel.bezdomni);

		panel.Zapisz();
		SceneManager.LoadScene(1);
		// The scene loads on a later frame, so the test waits until Panel is no longer the old
		// instance.
		Until(() => Panel != panel);
		Player.Frames(10);
		Assert.Equal(saved, Colony());
		// Loading the night's save starts day 2.
		Assert.Equal(2, Panel.dzien);

		Scene(0);
		Assert.True(GameObject.Find("Menu").transform.GetChild(0).Find("Kontynuacja").gameObject.activeSelf);
		Assert.Contains("Easy:\t\t1", GameObject.Find("Menu").transform.GetChild(3).GetChild(0).GetComponent<UnityEngine.UI.Text>().text);
	}
}
