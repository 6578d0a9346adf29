/*
 * Drives the colony game's menu windows: the window-opening methods fill Text labels under a named
 * child of panel.canvas from panel's stock, team and weapon data, open it through panel.NoweOkno,
 * and may stand the chosen team member's model in front of the camera via Pokaz. The chosen member
 * stays in czlonek between opening a window and pressing its confirm button, so a window must be
 * opened before its action runs. Glowna and ZakonczGlowna switch the camera between the world view
 * and a fixed menu view, keeping the world position in kameraPozycja. Join candidates are offered
 * one at a time by a coroutine that waits on panel.wydarzenia.gotowy, while the accept and refuse
 * handlers act on the candidate held in nowy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Komendy : MonoBehaviour {

	public Transform mapa;
	public Transform kamera;
	[HideInInspector]
	public Vector3 kameraPozycja;

	private Panel panel;
	/// <summary>
	/// The member the open window is about; null when nobody fits, and cleared after an assignment
	/// so a second confirm only goes back.
	/// </summary>
	private GameObject czlonek;
	/// <summary>
	/// The member currently on show from Pokaz, which Schowaj hides.
	/// </summary>
	private GameObject model;
	private GameObject nowy;
	private string funkcja;
	/// <summary>
	/// Index into the seven lists built in WysylkaDodaj, in that array's order from 0 to 6.
	/// </summary>
	private int miejsce;
	private Vector3 pozycjaObroncy;

	// Use this for initialization
	public void Start () {
		panel = GetComponent<Panel>();
	}

	public void Glowna ()
	{
		// Hides any member still on show before the camera leaves the menu view.
		Schowaj();
		kamera.position = kameraPozycja;
		kamera.rotation = Quaternion.Euler(45, 270, 0);
		panel.swiat.gameObject.SetActive(true);
	}

	public void ZakonczGlowna ()
	{
		// The position is saved before the camera moves, or the world view would be lost.
		kameraPozycja = kamera.position;
		kamera.position = new Vector3(0, 0, -3);
		kamera.rotation = Quaternion.identity;
		panel.swiat.gameObject.SetActive(false);
	}

	public void OdswiezOknoWarsztat ()
	{
		string tekst = "Land research: " + panel.cenaBadanieTerenu;
		tekst += ";Barricade: " + panel.cenaBarykada;
		tekst += ";Barricade upgrade (level " + panel.poziomBarykada + "): " + panel.cenaUlepszBarykada;
		tekst += ";Car (free " + panel.wolneAuta + "/" + panel.iloscAut + "): " + panel.cenaAuta;
		tekst += ";Car upgrade (fuel " + panel.spalaniePaliwa + "): " + panel.cenaUlepszeniaAuta;
		// Entries are joined with ';' and then turned into newlines, one line per cost.
		Napis("Warsztat", "Opis").text = tekst.Replace(";", "\n");
	}

	public void OknoDruzyna ()
	{
		string tekst = string.Empty;
		foreach (GameObject obiekt in panel.druzyna)
		{
			Dane dane = obiekt.GetComponent<Dane>();
			tekst += dane.imie + " - Health: " + dane.stan[0] + ", Morale: " + dane.stan[1];
			tekst += ", Intelligence: " + dane.staty[0] + ", Strength: " + dane.staty[1] + ", Ability: " + dane.staty[2];
			// The member's first effect pair gives the row and column into panel.zasoby.efekty,
			// and only the text before its first ';' is shown; for a pair (1, 2), entry [1, 2] is
			// read.
			tekst += ", " + panel.zasoby.efekty[(int)dane.efekty[0].x, (int)dane.efekty[0].y].Split(';')[0] + ", Weapon: " + NazwaBroni(dane) + ";";
		}
		czlonek = Wolny(false);
		Napis("Druzyna", "Imie").text = czlonek ? czlonek.GetComponent<Dane>().imie : string.Empty;
		// TrimEnd drops the last ';' so the list does not end in an empty line.
		Napis("Druzyna", "Opis").text = tekst.TrimEnd(';').Replace(";", "\n");
		panel.NoweOkno(panel.canvas.Find("Druzyna").gameObject, false);
		Pokaz(new Vector3(-2, -1.5f, 0.1f), Quaternion.Euler(0, 125, 0));
	}

	public void OknoBronieEkwipunek ()
	{
		RysujBronie();
		panel.NoweOkno(panel.canvas.Find("BronieEkwipunek").gameObject, false);
	}

	public void OdswiezOknoBronie (int bron)
	{
		// A weapon changes hands only when a member is chosen and one is in stock; otherwise the
		// list is just redrawn.
		if (czlonek && panel.bronie[bron] > 0)
		{
			Dane dane = czlonek.GetComponent<Dane>();
			Transform bronie = czlonek.transform.Find("Bronie");
			// Stock is conserved: the new weapon leaves it and any old one returns. With stock [2,
			// 0] and a member holding 1, choosing 0 gives [1, 1]; choosing the held weapon leaves
			// stock unchanged.
			panel.bronie[bron]--;
			if (dane.bron >= 0)
			{
				panel.bronie[dane.bron]++;
				bronie.GetChild(dane.bron).gameObject.SetActive(false);
			}
			dane.bron = bron;
			bronie.GetChild(bron).gameObject.SetActive(true);
		}
		RysujBronie();
	}

	private void RysujBronie ()
	{
		string tekst = string.Empty;
		// Weapon names come from the first entry of panel.zasoby.ludzie, so its Bronie children
		// must follow the order of panel.bronie.
		Transform bronie = panel.zasoby.ludzie[0].transform.Find("Bronie");
		for (int i = 0; i < panel.bronie.Length; i++)
		{
			tekst += bronie.GetChild(i).name + " (" + panel.bronie[i] + ") - Ammo: " + panel.bronieStaty[i, 0];
			tekst += ", Damage: " + panel.bronieStaty[i, 1] + ", Range: " + panel.bronieStaty[i, 2] + ";";
		}
		Napis("BronieEkwipunek", "Imie").text = czlonek ? czlonek.GetComponent<Dane>().imie + " - " + NazwaBroni(czlonek.GetComponent<Dane>()) : string.Empty;
		Napis("BronieEkwipunek", "Opis").text = tekst.Replace(";", "\n");
	}

	public void OknoObsadzanieCzlonkow (Vector3 pozycja)
	{
		// Snaps to whole units on the ground: (2.5, 1, 3.6) becomes (2, 0, 4), since halves round
		// to even.
		pozycjaObroncy = new Vector3(Mathf.Round(pozycja.x), 0, Mathf.Round(pozycja.z));
		// Only a member holding a weapon can defend; with none, the default text stays.
		czlonek = Wolny(true);
		string tekst = "Nobody has a weapon";
		if (czlonek)
		{
			Dane dane = czlonek.GetComponent<Dane>();
			tekst = "Strength: " + dane.staty[1] + ";Ammo: " + panel.rezerwy[0] + "/" + panel.bronieStaty[dane.bron, 0];
		}
		Napis("ObsadzanieCzlonkow", "Imie").text = czlonek ? czlonek.GetComponent<Dane>().imie : string.Empty;
		Napis("ObsadzanieCzlonkow", "Opis").text = tekst.Replace(";", "\n");
		panel.NoweOkno(panel.canvas.Find("ObsadzanieCzlonkow").gameObject, false);
		Pokaz(new Vector3(0, -1.5f, 0), Quaternion.Euler(0, 165, 0));
	}

	public void ObsadzanieCzlonkowDodaj ()
	{
		if (czlonek)
		{
			Transform obronca = czlonek.transform;
			// The member is parented first, then placed at the world position, so that position is
			// not distorted by the parent's transform; having a parent also keeps Schowaj from
			// hiding it.
			obronca.SetParent(panel.swiat.Find("Obroncy"));
			obronca.position = pozycjaObroncy;
			obronca.localRotation = Quaternion.identity;
			obronca.localScale = new Vector3(0.5f, 0.5f, 0.5f);
			czlonek.SetActive(true);
			// Leaving the free list stops Wolny from offering this member again.
			panel.druzynaWolni.Remove(czlonek);
			czlonek = null;
		}
		panel.Cofnij();
	}

	public void OknoStatus ()
	{
		string tekst = string.Empty;
		// Lines show the first seven stocks, then stock 7 against panel.limitSmieci,
		// panel.bronieIlosc against the summed weapon stock, and team size against members for
		// whom panel.WskazDom finds a home.
		for (int i = 0; i < 7; i++) tekst += panel.zasoby.surowce[i] + ": " + panel.rezerwy[i] + ";";
		int wolne = 0;
		foreach (int ilosc in panel.bronie) wolne += ilosc;
		int mieszkancy = 0;
		foreach (GameObject obiekt in panel.druzyna) if (panel.WskazDom(obiekt)) mieszkancy++;
		tekst += panel.zasoby.surowce[7] + ": " + panel.rezerwy[7] + "/" + panel.limitSmieci + ";";
		tekst += panel.zasoby.surowce[8] + ": " + panel.bronieIlosc + "/" + wolne + ";";
		tekst += panel.zasoby.surowce[9] + ": " + panel.druzyna.Count + "/" + mieszkancy;
		Napis("Status", "Surowce").text = tekst.Replace(";", "\n");
		panel.NoweOkno(panel.canvas.Find("Status").gameObject, false);
	}

	public void OknoWysylka (int miejsce)
	{
		this.miejsce = miejsce;
		czlonek = Wolny(false);
		Napis("Wysylka", "Imie").text = czlonek ? czlonek.GetComponent<Dane>().imie : string.Empty;
		Napis("Wysylka", "Zagrozenie").text = czlonek ? "Risk: " + panel.ObliczRyzyko(czlonek.GetComponent<Dane>(), miejsce) + "%" : string.Empty;
		panel.NoweOkno(panel.canvas.Find("Wysylka").gameObject, false);
		Pokaz(new Vector3(0.85f, -1.5f, 0), Quaternion.Euler(0, 195, 0));
	}

	public void WysylkaDodaj ()
	{
		if (czlonek)
		{
			// Array order defines what miejsce means; a value outside 0 to 6 throws.
			List<GameObject>[] miejsca = { panel.czlonkowieBiblioteka, panel.czlonkowieLas, panel.czlonkowieKomisariat, panel.czlonkowieStacjaPaliw,
				panel.czlonkowieSupermarket, panel.czlonkowieSzpital, panel.czlonkowieZlomowisko };
			miejsca[miejsce].Add(czlonek);
			panel.druzynaWolni.Remove(czlonek);
			// A car goes along only if one is free and rezerwy[5] covers spalaniePaliwa: with 1
			// free car, 3 in stock and a use of 2, the member gets a car, leaving 0 cars and 1 in
			// stock.
			if (panel.wolneAuta > 0 && panel.rezerwy[5] >= panel.spalaniePaliwa)
			{
				czlonek.GetComponent<Dane>().auto = true;
				panel.wolneAuta--;
				panel.rezerwy[5] -= panel.spalaniePaliwa;
			}
			czlonek = null;
		}
		panel.Cofnij();
	}

	public void UstawFunkcja (string nazwa)
	{
		funkcja = nazwa;
		panel.NoweOkno(panel.canvas.Find("Potwierdzenie").gameObject, false);
	}

	public void StartFunkcja ()
	{
		// Calls the method whose name UstawFunkcja stored, on every script of this object.
		SendMessage(funkcja);
	}

	public void ZamknijPodsumowanie ()
	{
		// Acts only while the summary is showing; otherwise the call changes nothing.
		if (!panel.canvas.Find("Podsumowanie").gameObject.activeSelf) return;
		panel.Cofnij();
		panel.faza = false;
	}

	public void RozpoczecieAkceptowaniePostaci ()
	{
		// panel.faza stays true for the whole offer loop and the coroutine clears it when the loop
		// ends.
		panel.faza = true;
		StartCoroutine(AkceptowaniePostaci());
	}

	public IEnumerator AkceptowaniePostaci ()
	{
		// Each pass offers one candidate, up to panel.zyweRobale, which is reset to 0 afterwards.
		for (int i = 0; i < panel.zyweRobale; i++)
		{
			nowy = panel.zasoby.WylosujCzlonek();
			// The candidate stays hidden unless it is accepted.
			nowy.SetActive(false);
			Dane dane = nowy.GetComponent<Dane>();
			string tekst = dane.imie + " wants to join your colony (" + panel.zasoby.efekty[(int)dane.efekty[0].x, (int)dane.efekty[0].y].Split(';')[0] + "). Accept?";
			// The loop then waits frame by frame for panel.wydarzenia.gotowy, so nowy is not
			// replaced before the accept or refuse handler uses it.
			panel.wydarzenia.Okno(tekst, "AkceptowaniePostaci");
			while (!panel.wydarzenia.gotowy) yield return new WaitForEndOfFrame();
		}
		panel.zyweRobale = 0;
		panel.faza = false;
	}

	public void AkceptowaniePostaciZgoda ()
	{
		panel.druzyna.Add(nowy);
		panel.ZnajdzDom(nowy);
		panel.wydarzenia.napis.text = nowy.GetComponent<Dane>().imie + " joined your colony.";
	}

	public void AkceptowaniePostaciOdmowa ()
	{
		panel.wydarzenia.napis.text = nowy.GetComponent<Dane>().imie + " went away.";
		Destroy(nowy);
	}

	private GameObject Wolny (bool uzbrojony)
	{
		// Returns the first match in list order, or null.
		foreach (GameObject obiekt in panel.druzynaWolni)
			if (!uzbrojony || obiekt.GetComponent<Dane>().bron >= 0) return obiekt;
		return null;
	}

	private string NazwaBroni (Dane dane)
	{
		// A negative index means no weapon.
		if (dane.bron < 0) return "None";
		return dane.transform.Find("Bronie").GetChild(dane.bron).name;
	}

	private Text Napis (string okno, string nazwa)
	{
		return panel.canvas.Find(okno).Find(nazwa).GetComponent<Text>();
	}

	private void Pokaz (Vector3 pozycja, Quaternion obrot)
	{
		Schowaj();
		// Schowaj runs before the check, so a previous model is hidden even when nobody is shown.
		if (!czlonek) return;
		model = czlonek;
		model.SetActive(true);
		model.transform.position = pozycja;
		model.transform.rotation = obrot;
		model.GetComponent<Animation>().Play("Armature|stanie");
	}

	private void Schowaj ()
	{
		// Only parentless models are hidden, so defenders placed under Obroncy stay in the world.
		if (model && !model.transform.parent) model.SetActive(false);
		model = null;
	}
}
