/*
 * Runs a turn-based day loop for a Unity scene. Start loads a saved game or opens new-game setup,
 * and Poczatek prepares each day. ZakonczTure then runs Fazy, which chains a bug attack, resource
 * gathering and events, waiting on the faza flag between them. Game state lives in public fields
 * that Komendy, Wydarzenia and the world objects read and change. UI navigation uses a window
 * stack: NoweOkno pushes or shows a window, Cofnij pops one, and blokada stops Escape from calling
 * Cofnij. Zapisz writes the state as eight text lines, using ':' between fields and ';' between
 * records.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;
using System.IO;

public class Panel : MonoBehaviour {

	/// <summary>
	/// When set, Start and Poczatek play by themselves, calling the same methods the UI would, one
	/// frame apart.
	/// </summary>
	public bool auto;
	[HideInInspector]
	public bool blokada = false;
	[HideInInspector]
	public Transform canvas;
	[HideInInspector]
	public bool faza = false;
	[HideInInspector]
	public Komendy komendy;
	[HideInInspector]
	public Wydarzenia wydarzenia;
	[HideInInspector]
	public Zasoby zasoby;
	public GameObject[] barykady;
	public GameObject[] budynki;
	public GameObject[] pulapki;
	public GameObject robalModel;
	public Transform swiat;
	public GameObject komunikat;
	public GameObject wyborLidera;
	[HideInInspector]
	public int[] bronie = new int[5];
	[HideInInspector]
	public int bronieIlosc;
	[HideInInspector]
	public int[,] bronieStaty = new int[5, 3];
	[HideInInspector]
	public List<GameObject> czlonkowieBiblioteka = new List<GameObject>();
	[HideInInspector]
	public List<GameObject> czlonkowieLas = new List<GameObject>();
	[HideInInspector]
	public List<GameObject> czlonkowieKomisariat = new List<GameObject>();
	[HideInInspector]
	public List<GameObject> czlonkowieStacjaPaliw = new List<GameObject>();
	[HideInInspector]
	public List<GameObject> czlonkowieSupermarket = new List<GameObject>();
	[HideInInspector]
	public List<GameObject> czlonkowieSzpital = new List<GameObject>();
	[HideInInspector]
	public List<GameObject> czlonkowieZlomowisko = new List<GameObject>();
	[HideInInspector]
	public List<GameObject> czlonkowieWysypisko = new List<GameObject>();
	[HideInInspector]
	public List<GameObject> czlonkowieRecykling = new List<GameObject>();
	/// <summary>
	/// Filled by ZlyWypadek during gathering, read by ZbieranieSurowcow for the summary, and
	/// cleared in ZakonczDzien.
	/// </summary>
	[HideInInspector]
	public List<GameObject> czlonkowieChoroba = new List<GameObject>();
	[HideInInspector]
	public List<GameObject> czlonkowieSmierc = new List<GameObject>();
	[HideInInspector]
	public List<GameObject> czlonkowieStrataZdrowia = new List<GameObject>();
	[HideInInspector]
	public List<GameObject> bezdomni = new List<GameObject>();
	[HideInInspector]
	public List<GameObject> druzyna = new List<GameObject>();
	/// <summary>
	/// Members who are neither defenders nor hospital patients, rebuilt in Poczatek; only they
	/// regain condition after gathering.
	/// </summary>
	[HideInInspector]
	public List<GameObject> druzynaWolni = new List<GameObject>();
	[HideInInspector]
	public int dzien;
	[HideInInspector]
	public GameObject lider;
	[HideInInspector]
	public int limitSmieci;
	/// <summary>
	/// Seven location rows with four percentage weights each; the matching cell of miejsceSurowce
	/// gives the resource index that slot yields.
	/// </summary>
	[HideInInspector]
	public int[,] miejsceSzansa = new int[7, 4];
	[HideInInspector]
	public int[,] miejsceSurowce = new int[7, 4];
	/// <summary>
	/// Base risk per location; ObliczRyzyko adds miejsceZagrozenieRoj on top.
	/// </summary>
	[HideInInspector]
	public int[] miejsceZagrozenie = new int[7];
	[HideInInspector]
	public int[] miejsceZagrozenieRoj = new int[7];
	[HideInInspector]
	public int poziom;
	/// <summary>
	/// Eight resource stocks; gathering adds to indexes 0 to 6, and surviving defenders pay their
	/// weapon cost from index 0.
	/// </summary>
	[HideInInspector]
	public int[] rezerwy = new int[8];
	[HideInInspector]
	public int zyweRobale;
	[HideInInspector]
	public int cenaBadanieTerenu;
	[HideInInspector]
	public int cenaBarykada;
	[HideInInspector]
	public int cenaUlepszBarykada;
	[HideInInspector]
	public int pancerzBarykada;
	[HideInInspector]
	public int poziomBarykada;
	[HideInInspector]
	public int cenaAuta;
	[HideInInspector]
	public int cenaUlepszeniaAuta;
	[HideInInspector]
	public int iloscAut;
	[HideInInspector]
	public int spalaniePaliwa;
	[HideInInspector]
	public int wolneAuta;

	/// <summary>
	/// Stack of open windows, top last; aktywnoscFunkcja is parallel and marks windows whose
	/// leaving or re-entering must be sent to Komendy.
	/// </summary>
	private List<GameObject> aktywnosc = new List<GameObject> ();
	private List<bool> aktywnoscFunkcja = new List<bool> ();
	private Text staryTekst;

	/// <summary>
	/// 306 divided by the screen dpi, or 1 when the device reports a dpi of zero.
	/// </summary>
	public static float dpi;

	// Use this for initialization
	public IEnumerator Start () {
		canvas = GameObject.Find("Canvas").transform;
		dzien = PlayerPrefs.GetInt("Dzien");
		komendy = GetComponent<Komendy>();
		wydarzenia = GetComponent<Wydarzenia>();
		wydarzenia.panel = this;
		wydarzenia.okno = canvas.Find("Wydarzenie");
		wydarzenia.napis = wydarzenia.okno.GetChild(0).GetComponent<Text>();
		zasoby = GetComponent<Zasoby>();
		Time.timeScale = 1;

		cenaBadanieTerenu = 4;
		cenaBarykada = 3;
		cenaUlepszBarykada = 20;
		poziomBarykada = 1;
		cenaAuta = 8;
		cenaUlepszeniaAuta = 3;
		iloscAut = 1;
		spalaniePaliwa = 5;
		limitSmieci = 10;
		wydarzenia.warunek[0] = -1;

		if (Screen.dpi != 0) dpi = 306 / Screen.dpi;
		else dpi = 1;

		// Glowna becomes the bottom of the window stack, and Cofnij never pops below two entries.
		NoweOkno(canvas.Find("Glowna").gameObject, true);
		yield return new WaitForEndOfFrame();
		blokada = true;

		// Przegryw stores 0 in "Dzien", so a zero here means there is no game to continue and
		// setup opens instead of loading.
		if (dzien == 0)
		{
			GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>().enabled = true;
			NoweOkno(GetComponent<NowaRozgrywka>().nowaRozgrywka, false);
		}
		else
		{
			GetComponent<NowaRozgrywka>().WczytajGre();
			GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>().enabled = true;
		}
		// The day counter advances after loading, so a saved value is the last day that was
		// played.
		dzien++;
		if (auto)
		{
			yield return new WaitForEndOfFrame();
			GetComponent<NowaRozgrywka>().NowaGra(1);
		}
		while (GetComponent<NowaRozgrywka>()) yield return new WaitForEndOfFrame();
		blokada = false;
		StartCoroutine(Poczatek());
	}

	public IEnumerator Poczatek () {
		// Rebuilds the window stack from scratch, making Glowna its only entry.
		WyczyscAktywnosc();
		Vector3 pozycja = komendy.kameraPozycja;
		NoweOkno(canvas.Find("Glowna").gameObject, true);

		Transform rodzic = swiat.Find("Obroncy");
		List<GameObject> lista = new List<GameObject>();
		// Collects busy members: every child of Obroncy and the first occupant of each hospital
		// building.
		for (int i = 0; i < rodzic.childCount; i++) lista.Add(rodzic.GetChild(i).gameObject);
		rodzic = swiat.Find("Budynki");
		for (int i = 0; i < rodzic.childCount; i++)
		{
			Transform dziecko = rodzic.GetChild(i);
			if (dziecko.tag != "Szpital") continue;
			else
			{
				if (dziecko.GetComponent<Zawartosc>().zawarte.Count == 0) continue;
				else lista.Add(dziecko.GetComponent<Zawartosc>().zawarte[0]);
			}
		}
		// druzynaWolni is not cleared here; ZakonczDzien clears it before calling, and on the
		// first day it starts empty.
		foreach (GameObject czlonek in druzyna)
		{
			bool dodaj = true;
			foreach (GameObject wartosc in lista)
			{
				if (wartosc == czlonek)
				{
					dodaj = false;
					break;
				}
			}
			if (dodaj)
			{
				druzynaWolni.Add(czlonek);
			}
		}
		wolneAuta = iloscAut;
		komendy.OdswiezOknoWarsztat();

		if (!lider)
		{
			// Leader choice is modal: the coroutine waits until the window object is destroyed,
			// then restores the camera position saved before it.
			Transform obiekt = StworzOkno(wyborLidera, false);
			obiekt.GetComponent<WyborLidera>().panel = this;
			blokada = true;
			if (auto)
			{
				yield return new WaitForEndOfFrame();
				obiekt.GetComponent<WyborLidera>().UstawLidera();
			}
			while (obiekt) yield return new WaitForEndOfFrame();
			komendy.kamera.position = pozycja;
			blokada = false;
		}

		komendy.kameraPozycja = new Vector3(48f, 7f, 55f);
		komendy.Glowna();
		// Start sets warunek[0] to -1, so the swarm only triggers once other code has set it to 0.
		if (wydarzenia.warunek[0] == 0) wydarzenia.Roj();
		// The automatic run opens the team and weapon windows, backs out twice, posts one defender
		// at a fixed point, ends the turn and closes the summary.
		if (auto)
		{
			yield return new WaitForEndOfFrame();
			komendy.OknoDruzyna();
			yield return new WaitForEndOfFrame();
			komendy.OknoBronieEkwipunek();
			yield return new WaitForEndOfFrame();
			komendy.OdswiezOknoBronie(0);
			for (int i = 0; i < 2; i++)
			{
				yield return new WaitForEndOfFrame();
				Cofnij();
			}
			yield return new WaitForEndOfFrame();
			komendy.OknoObsadzanieCzlonkow(new Vector3(44f, 0f, 42f));
			yield return new WaitForEndOfFrame();
			komendy.ObsadzanieCzlonkowDodaj();
			yield return new WaitForEndOfFrame();
			komendy.OknoStatus();
			yield return new WaitForEndOfFrame();
			komendy.UstawFunkcja("ZakonczTure");
			yield return new WaitForEndOfFrame();
			komendy.StartFunkcja();
			yield return new WaitForEndOfFrame();
			komendy.ZamknijPodsumowanie();
		}
	}

	public void Zapisz()
	{
		string katalog = string.Empty;
		// In the editor the file goes to the working directory; elsewhere it goes to
		// persistentDataPath, and any old file is replaced.
		if (!Application.isEditor) katalog = Application.persistentDataPath + "/";
		if (File.Exists(katalog + "plik.txt")) File.Delete(katalog + "plik.txt");
		StreamWriter sw = File.CreateText(katalog + "plik.txt");
		// Starting from null still works, because C# concatenation treats null as empty; an empty
		// team writes only a line break.
		string tekst = null;
		for (int i = 0; i < druzyna.Count; i++)
		{
			Dane dane = druzyna[i].GetComponent<Dane>();
			// Per member: plec, bron, effect count followed by x,y pairs, two stan values, three
			// staty, three statyOryginalne, every element value, imie, shirt RGB, kolorCiala,
			// trousers RGB and kolorWlosow.
			tekst += dane.plec + ":" + dane.bron + ":" + dane.efekty.Count + ":";
			foreach (Vector2 efekt in dane.efekty) tekst += efekt.x + ":" + efekt.y + ":";
			tekst += dane.stan[0] + ":" + dane.stan[1] + ":";
			for (int m = 0; m < 3; m++) tekst += dane.staty[m] + ":";
			for (int m = 0; m < 3; m++) tekst += dane.statyOryginalne[m] + ":";
			for (int m = 0; m < dane.element.Length; m++) tekst += dane.element[m] + ":";
			tekst += dane.imie + ":";
			Color32 kolor = dane.kolorBluza;
			tekst += kolor.r + ":" + kolor.g + ":" + kolor.b + ":";
			tekst += dane.kolorCiala + ":";
			kolor = dane.kolorSpodnie;
			tekst += kolor.r + ":" + kolor.g + ":" + kolor.b + ":";
			tekst += dane.kolorWlosow + ":";
			tekst += ";";
		}
		sw.Write(tekst + "\n");

		tekst = string.Empty;
		Transform lista = swiat.Find("Obroncy");
		for (int i = 0; i < lista.childCount; i++)
		{
			Vector3 pozycja = lista.GetChild(i).position;
			// Defenders are stored as their index in druzyna, so a reader must load the team line
			// first to resolve them.
			tekst += ZwrocIdCzlonka(lista.GetChild(i).gameObject) + ":" + pozycja.x + ":" + pozycja.z + ":;";
		}
		sw.Write(tekst + "\n");

		tekst = string.Empty;
		lista = swiat.Find("Budynki");
		for (int i = 0; i < lista.childCount; i++)
		{
			Transform budyn = lista.GetChild(i);
			Vector3 pozycja = budyn.position;
			// The fifth ';'-separated part of the object name is the type id, so every child name
			// needs at least five parts or Split indexing throws.
			tekst += budyn.name.Split(';')[4] + ":" + pozycja.x + ":" + pozycja.z +":";
			if (budyn.GetComponent<Zawartosc>())
			{
				foreach (GameObject czlonek in budyn.GetComponent<Zawartosc>().zawarte)
				{
					tekst += ZwrocIdCzlonka(czlonek) + ":";
				}
			}
			tekst += ";";
		}
		sw.Write(tekst + "\n");

		tekst = string.Empty;
		lista = swiat.Find("Barykady");
		for (int i = 0; i < lista.childCount; i++)
		{
			Transform barykada = lista.GetChild(i);
			Vector3 pozycja = barykada.position;
			tekst += barykada.name.Split(';')[4] + ":" + barykada.GetComponent<Barykada>().zdrowie + ":" + pozycja.x + ":" + pozycja.z + ":;";
		}
		sw.Write(tekst + "\n");

		tekst = string.Empty;
		lista = swiat.Find("Pulapki");
		for (int i = 0; i < lista.childCount; i++)
		{
			Transform pulapka = lista.GetChild(i);
			Vector3 pozycja = pulapka.transform.position;
			tekst += pulapka.name.Split(';')[4] + ":" + pozycja.x + ":" + pozycja.z + ":;";
		}
		sw.Write(tekst + "\n");

		tekst = string.Empty;
		for (int i = 0; i < 5; i++) tekst += bronie[i] + ";";
		// Line six holds the total weapon count, then the five per-type counts.
		sw.Write(bronieIlosc + ";" + tekst + "\n");

		tekst = string.Empty;
		if (lider) tekst += "t;"; else tekst += "f;";
		// Line seven holds the leader flag t or f, dzien, limitSmieci, seven threat values,
		// poziom, eight reserves, armour, barricade level, car count and fuel use.
		tekst += dzien + ";" + limitSmieci + ";";
		for (int i = 0; i < miejsceZagrozenie.Length; i++) tekst += miejsceZagrozenie[i] + ";";
		tekst += poziom + ";";
		for (int i = 0; i < rezerwy.Length; i++) tekst += rezerwy[i] + ";";
		tekst += pancerzBarykada + ";" + poziomBarykada + ";" + iloscAut + ";" + spalaniePaliwa + ";";
		sw.Write(tekst + "\n");

		tekst = string.Empty;
		for (int i = 0; i < wydarzenia.warunek.Length; i++) tekst += wydarzenia.warunek[i] + ";";
		tekst += "\n";
		sw.Write(tekst);

		// "Dzien"+poziom keeps the best day reached on each level, while "Dzien" holds the current
		// day that Start uses to decide whether to load.
		if (dzien > PlayerPrefs.GetInt("Dzien" + poziom)) PlayerPrefs.SetInt("Dzien" + poziom, dzien);
		PlayerPrefs.SetInt("Dzien", dzien);
		sw.Close();
	}

	public void ZakonczDzien()
	{
		// Per-turn result lists are cleared; LosowanieSurowca has already emptied the location
		// lists it handles.
		czlonkowieChoroba.Clear();
		czlonkowieRecykling.Clear();
		czlonkowieSmierc.Clear();
		czlonkowieStrataZdrowia.Clear();
		druzynaWolni.Clear();
		czlonkowieWysypisko.Clear();
		blokada = false;
		if (wydarzenia.okno.gameObject.activeSelf) wydarzenia.okno.gameObject.SetActive(false);
		WyczyscAktywnosc();
		StartCoroutine(Poczatek ());
	}

	public int ZwrocIdCzlonka (GameObject czlonek)
	{
		for (int i = 0; i < druzyna.Count; i++)
			if (czlonek == druzyna[i]) return i;
		// Returns 0 for an object that is not in druzyna, the same value as the first member.
		return 0;
	}

	public void Przegrana (string powod)
	{
		StartCoroutine(Przegryw(powod));
	}

	/// <summary>
	/// Stops the world and every bug, shows the defeat message, resets the saved day so the next
	/// Start begins a new game, and reloads scene 0 once wydarzenia.gotowy is set.
	/// </summary>
	public IEnumerator Przegryw (string powod)
	{
		Time.timeScale = 1;
		blokada = true;
		if (swiat.gameObject.activeSelf) swiat.gameObject.SetActive(false);
		int i = 0;
		GameObject[] robale = GameObject.FindGameObjectsWithTag("Robal");
		for (; i < robale.Length; i++) robale[i].gameObject.SetActive(false);
		powod = "Defeat;;" + powod;
		wydarzenia.OknoKomunikat(powod);

		PlayerPrefs.SetInt("Dzien", 0);

		while (!wydarzenia.gotowy) yield return new WaitForEndOfFrame();
		SceneManager.LoadScene(0);
	}

	public void ZakonczTure()
	{
		blokada = true;
		// Two pops take the stack back toward Glowna before it is hidden for the phases.
		Cofnij();
		Cofnij();
		canvas.Find("Glowna").gameObject.SetActive(false);
		StartCoroutine(Fazy ());
	}

	/// <summary>
	/// Each phase clears faza when it is done. NapadRobali clears it itself, while
	/// ZbieranieSurowcow only sets it, so the wait after gathering lasts until other code clears
	/// it.
	/// </summary>
	public IEnumerator Fazy ()
	{
		StartCoroutine(NapadRobali());
		while (faza) yield return new WaitForEndOfFrame();
		ZbieranieSurowcow();
		while (faza) yield return new WaitForEndOfFrame();
		// NapadRobali exits only once zyweRobale is zero, so a positive value here comes from bugs
		// gained as resource index 9 during gathering.
		if (zyweRobale > 0) komendy.RozpoczecieAkceptowaniePostaci();
		while (faza) yield return new WaitForEndOfFrame();
		wydarzenia.Coroutine("Zdarzenia");
		yield break;
	}

	public IEnumerator NapadRobali()
	{
		faza = true;
		komendy.kamera.position = new Vector3(50, 7, 37);
		int[] iloscRobali = IloscRobali(0);
		zyweRobale = 0;
		for (int i = 0; i < iloscRobali.Length; i++) zyweRobale += iloscRobali[i];
		if (zyweRobale == 0)
		{
			faza = false;
			yield break;
		}

		Transform obroncy = swiat.Find("Obroncy");
		Transform[] ludzie = new Transform[obroncy.childCount];
		for (int i = 0; i < ludzie.Length; i++)
		{
			ludzie[i] = obroncy.GetChild(i);
			// Defenders get a temporary collider for the fight, which is destroyed afterwards.
			BoxCollider box = (BoxCollider)ludzie[i].gameObject.AddComponent(typeof(BoxCollider));
			box.size = new Vector3(1, 2, 1);
			box.center = new Vector3(0, 1.5f, 0);
			Dane dane = ludzie[i].GetComponent<Dane>();
			// Damage is ten times the weapon factor, plus ten percent per staty[1] point: a factor
			// of 3 with staty[1] of 4 gives 30 + 12 = 42.
			dane.obrazenia = bronieStaty[dane.bron, 1] * 10;
			dane.obrazenia += (dane.obrazenia * dane.staty[1]) / 10;
			dane.zasieg = bronieStaty[dane.bron, 2] * 5;
			dane.RozpocznijWalke();
		}
		obroncy = swiat.Find("Barykady");
		for (int i = 0; i < obroncy.childCount; i++) obroncy.GetChild(i).GetComponent<Barykada>().pancerz = pancerzBarykada * 0.1f;

		obroncy = swiat.Find("Pulapki");
		// Trap colliders are halved during the fight and doubled back after it.
		for (int i = 0; i < obroncy.childCount; i++) obroncy.GetChild(i).GetComponent<BoxCollider>().size = obroncy.GetChild(i).GetComponent<BoxCollider>().size * 0.5f;

		// The fight runs at triple speed, and Time.timeScale goes back to 1 once it ends.
		Time.timeScale = 3;

		// Starts outside the 29.5 to 60.5 spawn range, so the first spawn position is always
		// accepted.
		float staraPozycja = 100;
		// Tier i (0 to 4) grows by 0.125*i and uses (i+1)^2 as a multiplier: tier 2 has 150*9 =
		// 1350 health and 36 damage.
		for (int i = 0; i < 5; i++)
		{
			float skala = 0.125f * i;
			for (int j = 0; j < iloscRobali[i]; j++)
			{
				float pozycja;
				while(true)
				{
					pozycja = UnityEngine.Random.Range(29.5f, 60.5f);
					// Redraws until the spawn lies at least 2*i+2 units from the previous one,
					// keeping larger bugs further apart.
					if (Mathf.Abs(staraPozycja - pozycja) < i * 2 + 2) continue;
					else break;
				}
				GameObject obiekt = Instantiate(robalModel, new Vector3(pozycja, 0, 10), Quaternion.identity);
				obiekt.transform.localScale += new Vector3(skala, skala, skala);
				Robal robal = obiekt.GetComponent<Robal>();
				int wartosc = (i + 1) * (i + 1);
				robal.zdrowie = 150 * wartosc;
				robal.obrazenia = 4 * wartosc;
				robal.panel = this;
				robal.wrogowie = ludzie;
				obiekt.GetComponent<Animation>()["Armature|chodzenie"].speed -= skala / 2;
				staraPozycja = pozycja;
				// Waits i*5+1 physics steps between spawns, so larger tiers arrive more slowly.
				for (int k = i * 5; k >= 0; k--) yield return new WaitForFixedUpdate();
			}
		}

		while (zyweRobale > 0) yield return new WaitForEndOfFrame();
		yield return new WaitForSeconds(0.5f);

		Time.timeScale = 1;
		obroncy = swiat.Find("Pulapki");
		for (int i = 0; i < obroncy.childCount; i++) obroncy.GetChild(i).GetComponent<BoxCollider>().size = obroncy.GetChild(i).GetComponent<BoxCollider>().size * 2;

		// Destroyed defenders are skipped. Survivors pay their weapon cost from rezerwy[0] in
		// child order, and any who cannot pay are detached from Obroncy, rescaled and deactivated.
		for (int i = 0; i < ludzie.Length; i++)
		{
			if (!ludzie[i]) continue;
			Destroy(ludzie[i].gameObject.GetComponent(typeof(BoxCollider)));
			int d = bronieStaty[ludzie[i].GetComponent<Dane>().bron, 0];
			if (rezerwy[0] < d)
			{
				ludzie[i].SetParent(null);
				ludzie[i].localScale = Vector3.one;
				ludzie[i].gameObject.SetActive(false);
			}
			else rezerwy[0] -= d;
		}

		faza = false;
		yield break;
	}

	public int[] IloscRobali (int liczba)
	{
		// The budget starts at 5 + 4*poziom and grows by 1.25 for each day from 2 up to
		// dzien+liczba-1.
		float pula = 5 + poziom * 4;
		for (int i = 2; i < dzien + liczba; i++) pula *= 1.25f;
		int[] robaly = new int[5];
		// Before day 3 there are no bugs; at level 0, day 6 gives 5*1.25^4 ≈ 12.2, enough for a
		// single tier-1 bug costing 10.
		if (dzien + liczba < 3) return robaly;
		// Greedy fill: each pass buys the largest tier whose cost i*i*10 fits. Tiers above 1 are
		// allowed only while robaly[i-1]*i+1 < dzien, and the loop stops when no tier can be
		// bought.
		while (true)
		{
			int i = 5;
			for (; i > 0; i--)
			{
				int wartosc = i * i * 10;
				if (wartosc > pula) continue;
				if (i == 1 || robaly[i - 1] * i + 1 < dzien)
				{
					pula -= wartosc;
					robaly[i - 1]++;
					break;
				}
			}
			if (i == 0) break;
		}
		return robaly;
	}

	public void ZbieranieSurowcow ()
	{
		faza = true;
		// Indexes 0 to 6 are reserves, 8 becomes weapon draws, 9 becomes bugs, and 7 is skipped in
		// the summary.
		int[] surowce = new int[10];
		surowce = LosowanieSurowca(czlonkowieBiblioteka, surowce, 0);
		surowce = LosowanieSurowca(czlonkowieLas, surowce, 1);
		surowce = LosowanieSurowca(czlonkowieKomisariat, surowce, 2);
		surowce = LosowanieSurowca(czlonkowieStacjaPaliw, surowce, 3);
		surowce = LosowanieSurowca(czlonkowieSupermarket, surowce, 4);
		surowce = LosowanieSurowca(czlonkowieSzpital, surowce, 5);
		surowce = LosowanieSurowca(czlonkowieZlomowisko, surowce, 6);
		// Each recycling member adds three units to random indexes 0 to 6.
		int wartosc = czlonkowieRecykling.Count * 3;
		for (; wartosc > 0; wartosc--)
		{
			int index = UnityEngine.Random.Range(0, 7);
			surowce[index]++;
		}

		Transform lista = canvas.Find("Podsumowanie");
		NoweOkno(lista.gameObject, false);
		string tekst = string.Empty;
		for (int i = 0; i < 10; i++)
		{
			if (i == 7) continue;
			if (surowce[i] > 0)
			{
				tekst += ";" + zasoby.surowce[i] + ": " + surowce[i];
				if (i < 7) rezerwy[i] += surowce[i];
				else if (i == 8) for (int j = 0; j < surowce[i]; j++) LosowanieBroni();
				else if (i == 9) zyweRobale += surowce[i];
			}
		}
		if (tekst.Length > 0) tekst = tekst.Remove(0, 1);
		else tekst = "Nothing!";
		lista.GetChild(0).GetComponent<Text>().text = tekst.Replace(";", "\n");
		tekst = string.Empty;
		if (czlonkowieSmierc.Count > 0)
		{
			tekst += "Deaths:;";
			foreach (GameObject czlonek in czlonkowieSmierc)
			{
				tekst += czlonek.GetComponent<Dane>().imie + ", ";
				// Dead members lose their weapon from the total instead of returning it to stock.
				UsunCzlonka(czlonek, false);
			}
			tekst = tekst.Remove(tekst.Length - 2);
		}
		if (czlonkowieChoroba.Count > 0)
		{
			if(tekst.Length > 0) tekst += ";;";
			tekst += "Injuries & Illness:;";
			foreach (GameObject czlonek in czlonkowieChoroba)
			{
				// Illness effect (10, 0 or 1). A first effect of (2,7) blocks variant 0 and (1,4)
				// blocks variant 1, and variant 1 has a 30% chance of becoming (10,2), replacing
				// any existing (10,1).
				Vector2 efekt = new Vector2(10, UnityEngine.Random.Range(0, 2));
				Dane dane = czlonek.GetComponent<Dane>();
				if (efekt.y == 0 && dane.efekty[0] == new Vector2(2, 7)) continue;
				if (efekt.y == 1)
				{
					if (dane.efekty[0] == new Vector2(1, 4)) continue;
					if (UnityEngine.Random.value > 0.7f)
					{
						if (SprEfekt(dane, efekt)) dane.efekty.Remove(efekt);
						efekt.y++;
					}
				}
				if (SprEfekt(dane, efekt)) continue;
				dane.efekty.Add(efekt);
				tekst += czlonek.GetComponent<Dane>().imie + " - " + zasoby.efekty[(int)efekt.x, (int)efekt.y].Split(';')[0] + ", ";
			}
			// Every member may be skipped, so the trailing separator is removed only when present.
			if (tekst.EndsWith(", ")) tekst = tekst.Remove(tekst.Length - 2);
		}
		if (czlonkowieStrataZdrowia.Count > 0)
		{
			if (tekst.Length > 0) tekst += ";;";
			tekst += "Wounds:;";
			foreach (GameObject czlonek in czlonkowieStrataZdrowia)
			{
				tekst += czlonek.GetComponent<Dane>().imie + ", ";
			}
			tekst = tekst.Remove(tekst.Length - 2);
		}
		if (tekst.Length == 0) tekst = "None";
		lista.GetChild(1).GetComponent<Text>().text = tekst.Replace(";", "\n");

		foreach (GameObject czlonek in druzynaWolni)
		{
			Dane dane = czlonek.GetComponent<Dane>();
			for (int i = 0; i < 2; i++)
			{
				// Free members regain 5 of both stan values, capped at 100; the leader gains
				// nothing on stan[1].
				if (czlonek == lider && i == 1) continue;
				dane.stan[i] += 5;
				if (dane.stan[i] > 100) dane.stan[i] = 100;
			}
		}

		lista = swiat.Find("Budynki");
		for (int i = 0; i < lista.childCount; i++)
		{
			Transform budynek = lista.GetChild(i);
			if (budynek.tag != "Szpital") continue;
			if (budynek.GetComponent<Zawartosc>().zawarte.Count == 0) continue;
			// Only the first hospital occupant is treated: +20 stan[0], +5 stan[1], and (10,1) is
			// cured, or else (10,2) has a 50% chance of being cured.
			Dane dane = budynek.GetComponent<Zawartosc>().zawarte[0].GetComponent<Dane>();
			dane.stan[0] += 20;
			if (dane.stan[0] > 100) dane.stan[0] = 100;
			dane.stan[1] += 5;
			if (dane.stan[1] > 100) dane.stan[1] = 100;
			if (SprEfekt(dane, new Vector2(10, 1))) dane.efekty.Remove(new Vector2(10, 1));
			else if (SprEfekt(dane, new Vector2(10, 2)))
			{
				if (UnityEngine.Random.value > 0.5f) dane.efekty.Remove(new Vector2(10, 2));
			}
		}
	}

	public int[] LosowanieSurowca(List<GameObject> lista, int[] tablica, int id)
	{
		int rozmiar = lista.Count;
		for (int i = 0; i < rozmiar; i++)
		{
			Dane dane = lista[i].GetComponent<Dane>();
			// Reads the first effect, so each member needs at least one entry in efekty.
			Vector2 efekt = dane.efekty[0];
			bool autem = dane.auto;
			int wartosc = 3;
			// A car trip clears the auto flag, skips the risk roll and adds three draws; effect
			// (0,6) also adds one to rezerwy[5], and (2,2) adds one more draw.
			if (dane.auto)
			{
				dane.auto = false;
				if (efekt == new Vector2(0, 6)) rezerwy[5]++;
				else if (efekt == new Vector2(2, 2)) wartosc++;
				wartosc += 3;
			}
			else if (UnityEngine.Random.Range(0, 100) < ObliczRyzyko(dane, id))
			{
				// ZlyWypadek returns true only on death, and a dead member yields nothing.
				if (ZlyWypadek(dane)) continue;
			}
			switch (id)
			{
				case 0:
					if (efekt == new Vector2(0, 3)) tablica[3]++;
					break;
				case 1:
					if (efekt == new Vector2(1, 0)) tablica[2]++;
					break;
				case 2:
					if (efekt == new Vector2(1, 6)) tablica[0]++;
					break;
				case 3:
					if (efekt == new Vector2(2, 4) && autem) tablica[5] += 2;
					break;
				case 4:
					if (efekt == new Vector2(2, 6)) wartosc++;
					break;
				case 5:
					// Effect (3,3) at location 5 turns all of that member's draws into index 4
					// directly.
					if (efekt == new Vector2(3, 3))
					{
						tablica[4] += wartosc;
						wartosc = 0;
					}
					break;
				default: break;
			}
			if (efekt == new Vector2(2, 1) && UnityEngine.Random.value >= 0.5f) wartosc++;
			else if (efekt == new Vector2(0, 1) && rozmiar > 1) wartosc += 2;
			for (int j = 0; j < wartosc; j++)
			{
				int szansa = UnityEngine.Random.Range(0, 100);
				int szansaPrzedzial = 0;
				int iterator = 0;
				// Walks the cumulative weights: with weights 50,30,15,5, a roll of 82 passes 50
				// and 80 and stops at slot 2.
				for (; iterator < 4; iterator++)
				{
					szansaPrzedzial += miejsceSzansa[id, iterator];
					if (szansa < szansaPrzedzial) break;
				}
				tablica[miejsceSurowce[id, iterator]]++;
			}
		}
		lista.Clear();
		return tablica;
	}

	public int ObliczRyzyko (Dane dane, int id)
	{
		int ryzyko;
		// Effect (2,0) makes the member immune to risk.
		if (dane.efekty[0] == new Vector2(2, 0)) ryzyko = 0;
		else
		{
			ryzyko = miejsceZagrozenie[id] + miejsceZagrozenieRoj[id] - 4 * dane.staty[2];
			int bron = dane.bron;
			if (bron >= 0)
			{
				for (int i = 0; i < bronie.Length; i++)
				{
					if (i == bron)
					{
						// Weapon type i lowers risk by (0.4*i+1)*5, which is 5, 7, 9, 11 or 13.
						// For example, threat 30, swarm 10, staty[2] 3 and weapon 2 give 40-12-9 =
						// 19.
						ryzyko = (int)(ryzyko - (i * 0.4f + 1) * 5);
						break;
					}
				}
			}
			ryzyko = Mathf.Clamp(ryzyko, 0, 100);
		}
		return ryzyko;
	}

	/// <summary>
	/// Rolls 0 to 1: below 0.2 is death unless the first effect is (1,3), in which case nothing
	/// happens. Below 0.5 is illness. Otherwise the member loses 10 to 44 health and dies at 0 or
	/// below.
	/// </summary>
	public bool ZlyWypadek (Dane dane)
	{
		float szansa = UnityEngine.Random.value;
		if (szansa < 0.2f)
		{
			if (dane.efekty[0] != new Vector2(1, 3))
			{
				czlonkowieSmierc.Add(dane.gameObject);
				return true;
			}
		}
		else if (szansa < 0.5f) czlonkowieChoroba.Add(dane.gameObject);
		else
		{
			dane.stan[0] -= UnityEngine.Random.Range(10, 45);
			if (dane.stan[0] > 0)
			{
				czlonkowieStrataZdrowia.Add(dane.gameObject);
				// A wounded member with first effect (3,0) gains 10 stan[1], capped at 100.
				if (dane.efekty[0] == new Vector2(3, 0)) dane.stan[1] = Mathf.Clamp(dane.stan[1] + 10, 0, 100);
			}
			else
			{
				czlonkowieSmierc.Add(dane.gameObject);
				return true;
			}
		}
		return false;
	}

	public void LosowanieBroni()
	{
		float szansa = UnityEngine.Random.value;
		float przedzial = default(float);
		int bron = 0;
		for (; bron < 5; bron++)
		{
			// Weights 0.3, 0.25, 0.2, 0.15 and 0.1 build cumulative bounds 0.3, 0.55, 0.75, 0.9
			// and 1.0, so a roll of 0.6 gives weapon type 2.
			przedzial += 0.3f - bron * 0.05f;
			if (szansa <= przedzial) break;
		}
		bronie[bron]++;
		bronieIlosc++;
	}

	public void ZnajdzDom (GameObject obiekt)
	{
		Transform lista = swiat.Find("Budynki");
		for (int i = 0; i < lista.childCount; i++)
		{
			Transform budynek = lista.GetChild(i);
			if (budynek.tag != "Mieszkanie") continue;
			Zawartosc zawartosc = budynek.GetComponent<Zawartosc>();
			// A limit of 0 means the housing has no cap; members who find no room get the homeless
			// effect (9,1).
			if (zawartosc.limit == 0 || zawartosc.zawarte.Count < zawartosc.limit)
			{
				zawartosc.zawarte.Add(obiekt);
				return;
			}
		}
		obiekt.GetComponent<Dane>().efekty.Add(new Vector2(9, 1));
		bezdomni.Add(obiekt);
	}

	public Zawartosc WskazDom (GameObject obiekt)
	{
		Transform lista = swiat.Find("Budynki");
		for (int i = 0; i < lista.childCount; i++)
		{
			Transform budynek = lista.GetChild(i);
			if (budynek.tag != "Mieszkanie") continue;
			foreach (GameObject wartosc in budynek.GetComponent<Zawartosc>().zawarte)
			{
				if (wartosc == obiekt) return budynek.GetComponent<Zawartosc>();
			}
		}
		// Returns null when the member is in no Mieszkanie building.
		return null;
	}

	public bool SprEfekt (Dane dane, Vector2 id)
	{
		foreach (Vector2 wartosc in dane.efekty)
		{
			if (id == wartosc) return true;
		}
		return false;
	}

	public bool NowaChoroba (GameObject obiekt)
	{
		foreach (GameObject wartosc in czlonkowieChoroba)
		{
			if (wartosc == obiekt) return true;
		}
		return false;
	}

	public void UsunCzlonka (GameObject czlonek, bool odbierzBron)
	{
		Dane dane = czlonek.GetComponent<Dane>();
		// The else belongs to the inner if: with odbierzBron the weapon returns to stock,
		// otherwise the total drops. Members without a weapon (bron below 0) change neither.
		if (dane.bron >= 0)
			if (odbierzBron) bronie[dane.bron]++;
			else bronieIlosc--;
		// Homeless members are not in any housing, so removal is skipped for them.
		if (!SprEfekt(dane, new Vector2(9, 1))) WskazDom(czlonek).zawarte.Remove(czlonek);
		druzyna.Remove(czlonek);
		Destroy(czlonek);
	}

	public void Usmierc (String nazwa, GameObject obiekt)
	{
		if (!obiekt) return; 
		if (obiekt.GetComponent<BoxCollider>()) Destroy(obiekt.GetComponent<BoxCollider>());
		// Starts the named coroutine, such as Usmiercanie or AnimacjaPulapka, after removing the
		// collider so the object stops colliding at once.
		StartCoroutine(nazwa, obiekt);
	}

	public IEnumerator Usmiercanie (GameObject obiekt)
	{
		if (!obiekt) yield break;
		Shader cieniowanie = Shader.Find("Legacy Shaders/Transparent/Diffuse");
		Renderer[] renders = obiekt.GetComponentsInChildren<Renderer>();
		// Switches every material to a transparent shader and lowers alpha by 0.025 each physics
		// step, then destroys the object after about 40 steps.
		for (float i = 1; i > 0; i -= 0.025f)
		{
			foreach (Renderer render in renders)
			{
				if (!render) continue;
				int ilosc = render.materials.Length;
				Material[] materialy = new Material[ilosc];
				for (int j = 0; j < ilosc; j++)
				{
					materialy[j] = render.materials[j];
					materialy[j].shader = cieniowanie;
					materialy[j].color = new Color(materialy[j].color.r, materialy[j].color.g, materialy[j].color.b, i);
				}
				render.materials = materialy;
			}
			yield return new WaitForFixedUpdate();
		}
		Destroy(obiekt);
	}

	public IEnumerator AnimacjaPulapka (GameObject obiekt)
	{
		Destroy(obiekt.GetComponent<BoxCollider>());
		// Raises the trap in 0.05 steps over six physics steps before fading it out.
		for (float i = 0; i < 0.3f; i += 0.05f)
		{
			obiekt.transform.position = new Vector3(obiekt.transform.position.x, i, obiekt.transform.position.z);
			yield return new WaitForFixedUpdate();
		}
		StartCoroutine(Usmiercanie(obiekt));
	}

	public void Update () {
		if (blokada) return;
		if (Input.GetKeyDown(KeyCode.Escape) && !blokada) Cofnij();
		return;
	}

	public void WyczyscAktywnosc ()
	{
		aktywnosc.Clear();
		aktywnoscFunkcja.Clear();
	}

	public Transform StworzOkno (GameObject okno, bool akcja)
	{
		Transform obiekt = Instantiate(okno).transform;
		obiekt.SetParent(canvas);
		obiekt.localScale = Vector3.one;
		obiekt.localPosition = Vector3.zero;
		NoweOkno(obiekt.gameObject, akcja);
		return obiekt;
	}

	/// <summary>
	/// Shows okno and hides the current top. When okno is the entry just below the top, it is
	/// treated as going back and is not pushed again.
	/// </summary>
	public void NoweOkno(GameObject okno, bool akcja)
	{
		okno.SetActive(true);
		int licznik = aktywnosc.Count;
		if (licznik > 0) aktywnosc[licznik - 1].SetActive(false);
		if (licznik < 2 || aktywnosc[licznik - 2] != okno)
		{
			aktywnosc.Add(okno);
			aktywnoscFunkcja.Add(akcja);
			// When pushing, Komendy receives "Zakoncz" plus the name of the window being covered,
			// if that window is flagged.
			if (licznik > 0 && aktywnoscFunkcja[licznik - 1]) komendy.SendMessage("Zakoncz" + aktywnosc[licznik - 1].name);
		}
	}

	public void Komunikat(string tekst)
	{
		NoweOkno(komunikat, false);
		komunikat.transform.GetChild(1).GetComponent<Text>().text = tekst.Replace(";", "\n");
	}

	public void Blokada(int ilosc)
	{
		StartCoroutine(RozpocznijBlokowanie(ilosc));
	}

	/// <summary>
	/// Blocks Escape for the given number of frames.
	/// </summary>
	public IEnumerator RozpocznijBlokowanie(int ilosc)
	{
		blokada = true;
		for (int i = 0; i < ilosc; i++) yield return new WaitForEndOfFrame();
		blokada = false;
	}

	/// <summary>
	/// Reactivates the entry below the top through NoweOkno, which does not push it again. It then
	/// sends "Zakoncz" plus the top's name if the top is flagged, sends the uncovered window's name
	/// if that window is flagged, and pops the top.
	/// </summary>
	public void Cofnij()
	{
		int licznik = aktywnosc.Count;
		if (licznik < 2) return;
		licznik -= 2;
		GameObject obiekt = aktywnosc[licznik];
		NoweOkno(obiekt, false);
		licznik++;
		if (aktywnoscFunkcja[licznik]) komendy.SendMessage("Zakoncz" + aktywnosc[licznik].name);
		if (aktywnoscFunkcja[licznik - 1]) komendy.SendMessage(obiekt.name);
		aktywnosc.RemoveAt(licznik);
		aktywnoscFunkcja.RemoveAt(licznik);
	}

	/// <summary>
	/// Hover highlight: only one text stays highlighted, since the previous one is reset before the
	/// new one is stored.
	/// </summary>
	public void Enter (Text tekst)
	{
		tekst.color = new Color32(39, 148, 255, 255);
		if (staryTekst && staryTekst != tekst) Exit(staryTekst);
		staryTekst = tekst;
	}

	public void Exit (Text tekst)
	{
		tekst.color = new Color32(255, 255, 255, 255);
	}
}
