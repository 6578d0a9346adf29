/*
 * Runs the colony's end-of-day sequence as one coroutine: feeding, waste, medicine requests,
 * resolving yesterday's threat, announcing a new one, applying status effects and previewing the
 * next attack, then saving and reloading scene 1. Each step that opens the dialog window sets
 * gotowy to false, and Zdarzenia polls every frame until OknoZakoncz sets it back. Player choices
 * reach the handlers through SendMessage, using the stored option name plus "Zgoda" or "Odmowa".
 * The buntownicy and ofiary lists carry the people a step picked over to the handler that acts on
 * them, and Wyczysc resets both lists between steps.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[System.Serializable]
public class Wydarzenia : MonoBehaviour
{
	[HideInInspector]
	public Transform okno;
	[HideInInspector]
	public Text napis;
	/// <summary>
	/// Message names that OknoAkcja sends: index 0 is the accept handler, index 1 the refuse
	/// handler.
	/// </summary>
	private string[] opcje = new string[2];
	/// <summary>
	/// False while a window waits for the player; only OknoZakoncz sets it back to true.
	/// </summary>
	[HideInInspector]
	public bool gotowy = true;
	/// <summary>
	/// True while Prosby or Stany is running as its own coroutine; Zdarzenia waits on it rather
	/// than on gotowy.
	/// </summary>
	private bool zajete;
	[HideInInspector]
	public Panel panel;
	/// <summary>
	/// [0] indexes zagrozenieTekst for the current threat; [1] and [2] are its parameters (swarm
	/// map offset, or wood needed in [1]); -10 in [1] marks a threat that was already settled when
	/// it was announced.
	/// </summary>
	[HideInInspector]
	public int[] warunek = new int[3];
	/// <summary>
	/// One flag per threat text, set once that threat has been drawn.
	/// </summary>
	[HideInInspector]
	public bool[] zagrozenieSpr;
	[HideInInspector]
	public string[] zagrozenieTekst;
	/// <summary>
	/// x and y name the effect being treated ((0,0) for plain low health); z is its medicine cost
	/// taken from rezerwy[4].
	/// </summary>
	[HideInInspector]
	public Vector3 dolegliwosc;
	private List<GameObject> buntownicy = new List<GameObject>();
	private Dane daneL;
	private GameObject lider;
	private List<GameObject> ofiary = new List<GameObject>();
	/// <summary>
	/// The order matters: the threat stored in warunek is resolved before Zagrozenie overwrites
	/// warunek with the next one, and Stany runs after the feeding and medicine steps have changed
	/// health and morale.
	/// </summary>
	public virtual  IEnumerator Zdarzenia()
	{
		lider = panel.lider;
		if (lider)
		{
			// Cached here because later steps read the leader's stan[1] through daneL, always
			// after checking lider.
			daneL = (Dane) lider.GetComponent(typeof(Dane));
		}
		Karmienie();
		while(!gotowy)
		{
			yield return new WaitForEndOfFrame();
		}
		// Runs only after the feeding dialog is closed, so the Impreza or PozywienieWalka handlers
		// have already used buntownicy.
		Wyczysc();
		Odpady();
		while(!gotowy)
		{
			yield return new WaitForEndOfFrame();
		}
		StartCoroutine(Prosby());
		while(zajete)
		{
			yield return new WaitForEndOfFrame();
		}
		// A threat marked with -10 needed its decision when it was announced, so nothing is
		// resolved for it now.
		if (warunek[1] > -10 && warunek[0] >= 0)
		{
			RozstrzygniecieZagrozenia();
		}
		while(!gotowy)
		{
			yield return new WaitForEndOfFrame();
		}
		Zagrozenie();
		while(!gotowy)
		{
			yield return new WaitForEndOfFrame();
		}
		StartCoroutine(Stany());
		while(zajete)
		{
			yield return new WaitForEndOfFrame();
		}
		Wyczysc();
		InformacjaAtak();
		while(!gotowy)
		{
			yield return new WaitForEndOfFrame();
		}
		// Saving is not gated on gotowy; the message is shown for half a second and then the scene
		// is reloaded.
		panel.Zapisz();
		OknoKomunikat("Day " + panel.dzien + ";;Game saved");
		yield return new WaitForSeconds(0.5f);
		SceneManager.LoadScene(1);
	}
	/// <summary>
	/// Team morale changes by -5 for a banishment, or by +5 when the person's first effect is
	/// (3,2). If the person has any effect with x == 9, morale is left unchanged. Members whose
	/// first effect is (3,1) skip the penalty but still receive the bonus.
	/// </summary>
	public virtual  void Banicja(Dane dane)
	{
		int staty = -5;
		bool uzasadniona = false;
		if (dane.efekty[0] == new Vector2(3, 2))
		{
			staty *= -1;
		}
		else
		{
			foreach (Vector2 efekty in dane.efekty)
			{
				if (efekty.x == 9)
				{
					uzasadniona = true;
					break;
				}
			}
		}
		if (uzasadniona)
		{
			panel.Komunikat("Your people understand that you must kicked off that person");
		}
		else
		{
			if (staty >= 0)
			{
				panel.Komunikat("Your people are happy!");
			}
			else
			{
				panel.Komunikat("Your people don't like fact that you're throwing out members of your team without any good reason");
			}
			foreach (GameObject czlonek in panel.druzyna)
			{
				Dane daneCzlonka = (Dane) czlonek.GetComponent(typeof(Dane));
				if (staty >= 0 || daneCzlonka.efekty.Count == 0 || daneCzlonka.efekty[0] != new Vector2(3, 1))
				{
					daneCzlonka.stan[1] += staty;
				}
			}
		}
	}
	/// <summary>
	/// rezerwy[6] holds food and rezerwy[7] trash, as the party message shows. Each member eats one
	/// ration. A surplus may trigger a party in a random house. A shortage can cost the leader
	/// their post, and the hungry may start a fight.
	/// </summary>
	public virtual  void Karmienie()
	{
		int liczCzlonkow = panel.druzyna.Count;
		string buntownicyNazwa = string.Empty;
		int bilans = panel.rezerwy[6] - liczCzlonkow;
		if (bilans >= 0)
		{
			panel.rezerwy[6] = panel.rezerwy[6] - liczCzlonkow;
			buntownicy = ZwrocMieszkancowDomu();
			int liczBunt = buntownicy.Count;
			// A party needs a leader, at least two residents and enough food left for them, and it
			// happens only when a 0–100 roll reaches the leader's stan[1]. With leader morale 40,
			// 61 of the 101 roll values start a party.
			if (!lider || liczBunt < 2 || liczBunt > panel.rezerwy[6] || daneL.stan[1] > Procent())
			{
				return ;
			}
			foreach (GameObject buntownik in buntownicy)
			{
				// No party happens in the leader's own house.
				if (buntownik == lider)
				{
					return ;
				}
				buntownicyNazwa = (((buntownicyNazwa + ((Dane) buntownik.GetComponent(typeof(Dane))).imie) + ", "));
			}
			// Drops the trailing ", " from the name list.
			buntownicyNazwa = buntownicyNazwa.Remove(buntownicyNazwa.Length - 2);
			foreach (GameObject buntownik2 in buntownicy)
			{
				Dane daneBuntownika = (Dane) buntownik2.GetComponent(typeof(Dane));
				daneBuntownika.stan[1] += 15;
				if (daneBuntownika.stan[1] > 100)
				{
					daneBuntownika.stan[1] = 100;
				}
			}
			panel.rezerwy[6] -= liczBunt;
			panel.rezerwy[7] += liczBunt;
			string akcja = "Residents of one of your house (" + buntownicyNazwa + ") organised a party. They ate " + liczBunt + " food rations and they produced " + liczBunt + " pc. of trash. ";
			akcja += "Thanks to that they feel much better but they did it without your consent! Banish them?";
			Okno(akcja, "Impreza");
		}
		else
		{
			// The shortage is compared with half the team using integer division. With 10 members
			// and 3 rations, 7 > 5, so a leader whose stan[1] is at most 15 is banished.
			if (lider && bilans * -1 > liczCzlonkow / 2 && daneL.stan[1] <= 15)
			{
				panel.UsunCzlonka(lider, true);
				lider = null;
				OknoKomunikat("People are very hungry and they blame their leader for this situations. They decide to banish him/her.");
				--liczCzlonkow;
			}
			if (panel.rezerwy[6] == 0)
			{
				return ;
			}
			List<GameObject> wszyscyCzlonkowie = new List<GameObject>();
			foreach (GameObject czlonek in panel.druzyna)
			{
				wszyscyCzlonkowie.Add(czlonek);
			}
			// The leader eats first and is left out of the ranking.
			if (lider)
			{
				panel.rezerwy[6] -= 1;
				wszyscyCzlonkowie.Remove(lider);
				--liczCzlonkow;
			}
			List<int> wszystkieStaty = new List<int>();
			int[] staty = new int[liczCzlonkow];
			bool[] sprStaty = new bool[liczCzlonkow];
			int licz = 0;
			Dane dane;
			// Each member is ranked by the sum of staty[0..2]; Sort followed by Reverse gives the
			// list in descending order.
			for (; licz < liczCzlonkow; ++licz)
			{
				dane = (Dane) wszyscyCzlonkowie[licz].GetComponent(typeof(Dane));
				int nr = 0;
				for (; nr < 3; ++nr)
				{
					staty[licz] += dane.staty[nr];
				}
				wszystkieStaty.Add(staty[licz]);
			}
			wszystkieStaty.Sort();
			wszystkieStaty.Reverse();
			int index = 0;
			// Starting at the remaining ration count leaves the strongest members fed. With 5
			// members and 2 rations, ranks 2 to 4 go hungry.
			licz = panel.rezerwy[6];
			for (; licz < liczCzlonkow; ++licz)
			{
				int nrCzlonka = 0;
				for (; nrCzlonka < liczCzlonkow; ++nrCzlonka)
				{
					// sprStaty stops a member from being matched twice when two members have equal
					// sums.
					if (!sprStaty[nrCzlonka] && wszystkieStaty[licz] == staty[nrCzlonka])
					{
						break;
					}
				}
				sprStaty[nrCzlonka] = true;
				dane = (Dane) wszyscyCzlonkowie[nrCzlonka].GetComponent(typeof(Dane));
				// A hungry member becomes an aggressor only if they already carry (9,0) from an
				// earlier shortage, have under 80 health, and beat the leader's morale on a roll.
				// At most 3 aggressors are chosen, and never more than there are rations. All
				// other hungry members get (9,0) if they lack it.
				if (lider && dane.efekty[0] != new Vector2(0, 5) && panel.rezerwy[6] > index && index < 3 && dane.stan[0] < 80 && Procent() > daneL.stan[1] && panel.SprEfekt(dane, new Vector2(9, 0)))
				{
					buntownicy.Add(dane.gameObject);
					++index;
				}
				else
				{
					if (!panel.SprEfekt(dane, new Vector2(9, 0)))
					{
						dane.efekty.Add(new Vector2(9, 0));
					}
				}
			}
			// Keeps the number of fed members before all food is consumed, for the victim draw.
			int ileZdolnychJest = panel.rezerwy[6];
			panel.rezerwy[6] = 0;
			if (index == 0 || !lider)
			{
				return ;
			}
			licz = 0;
			for (; licz < index; ++licz)
			{
				// A victim is drawn from the fed ranks. If every member with the drawn sum is
				// already taken, --licz repeats the draw. Because index stays below the ration
				// count, there are enough fed members to fill every victim slot.
				int wylosStaty = UnityEngine.Random.Range(0, ileZdolnychJest);
				int nrCzlonka = 0;
				for (; nrCzlonka < liczCzlonkow; ++nrCzlonka)
				{
					if (!sprStaty[nrCzlonka] && wszystkieStaty[wylosStaty] == staty[nrCzlonka])
					{
						break;
					}
				}
				if (nrCzlonka == liczCzlonkow)
				{
					--licz;
				}
				else
				{
					sprStaty[nrCzlonka] = true;
					ofiary.Add(wszyscyCzlonkowie[nrCzlonka]);
				}
			}
			int bilansAtak = 0;
			licz = 0;
			for (; licz < index; ++licz)
			{
				dane = (Dane) buntownicy[licz].GetComponent(typeof(Dane));
				// Each aggressor adds staty[1]*1.5 + staty[2] + 2, truncated at each addition. For
				// example, 4 and 3 add 6 + 3 + 2 = 11.
				bilansAtak = (int) (bilansAtak + (dane.staty[1] * 1.5f + dane.staty[2] + 2));
				buntownicyNazwa = (((buntownicyNazwa + dane.imie) + ", "));
			}
			buntownicyNazwa = buntownicyNazwa.Remove(buntownicyNazwa.Length - 2);
			int bilansObrona = 0;
			string ofiaryNazwa = string.Empty;
			licz = 0;
			for (; licz < index; ++licz)
			{
				dane = (Dane) ofiary[licz].GetComponent(typeof(Dane));
				// A victim whose first effect is (1,7) adds 1000, which outweighs any attack total
				// below that.
				if (dane.efekty[0] != new Vector2(1, 7))
				{
					bilansObrona = (int) (bilansObrona + (dane.staty[1] * 1.5f + dane.staty[2]));
				}
				else
				{
					bilansObrona += 1000;
				}
				ofiaryNazwa = (((ofiaryNazwa + dane.imie) + ", "));
			}
			ofiaryNazwa = ofiaryNazwa.Remove(ofiaryNazwa.Length - 2);
			string akcja = (((((("There were fight about food. " + index) + " aggressors (" + buntownicyNazwa) + ") attacked other " + index) + " people (") + ofiaryNazwa) + ") when they were eating. ");
			List<GameObject> sprawcy;
			// Defence must be strictly greater, so a tie goes to the attackers.
			if (bilansObrona > bilansAtak)
			{
				sprawcy = buntownicy;
				akcja += "However hungry attackers were beaten because they were too weak. ";
			}
			else
			{
				sprawcy = ofiary;
				akcja += "To steal their food attackers beat them. ";
			}
			akcja += "Banish aggressors?";
			foreach (GameObject buntownik in sprawcy)
			{
				// Each loser loses 5 health and gets another (9,0) entry, without a check for an
				// existing one.
				dane = (Dane) buntownik.GetComponent(typeof(Dane));
				dane.stan[0] -= 5;
				dane.efekty.Add(new Vector2(9, 0));
			}
			// PozywienieWalkaZgoda banishes buntownicy, the aggressors, whichever side won.
			Okno(akcja, "PozywienieWalka");
		}
	}
	/// <summary>
	/// Every member adds one unit of trash. Only the amount above limitSmieci does harm.
	/// </summary>
	public virtual  void Odpady()
	{
		int licz = panel.druzyna.Count;
		panel.rezerwy[7] += licz;
		int odpady = panel.rezerwy[7] - panel.limitSmieci;
		if (odpady <= 0)
		{
			return ;
		}
		foreach (GameObject czlonek in panel.druzyna)
		{
			Dane dane = (Dane) czlonek.GetComponent(typeof(Dane));
			// Range with int bounds excludes the maximum, so an excess of 5 takes 0–4 morale.
			dane.stan[1] -= UnityEngine.Random.Range(0, odpady);
			// The chance of illness (10,1) grows with the excess. An excess of 25 gives roughly 50
			// in 101. Members already ill or whose first effect is (1,4) are skipped.
			if (odpady * 2 > Procent() && !panel.SprEfekt(dane, new Vector2(10, 1)) && !panel.SprEfekt(dane, new Vector2(10, 2)) && dane.efekty[0] != new Vector2(1, 4))
			{
				dane.efekty.Add(new Vector2(10, 1));
				panel.czlonkowieChoroba.Add(czlonek);
			}
		}
		string akcja = "Waste containers are full. Everywhere around your base are garbage. Bacteria proliferate and rats create new family. In one word: SHITHOUSE. ";
		akcja += "That kind of situation isn't good to physical and mental health of your team members.";
		OknoKomunikat(akcja);
	}
	public virtual  IEnumerator Prosby()
	{
		zajete = true;
		// Counts healers by first effect: (0,2) restores stan[0] and (0,4) restores stan[1]. The
		// loop index leczenie doubles as the stan index.
		int[] ileLekarzy = new int[2];
		foreach (GameObject czlonek in panel.druzyna)
		{
			Vector2 efekt = ((Dane) czlonek.GetComponent(typeof(Dane))).efekty[0];
			if (efekt == new Vector2(0, 2))
			{
				++ileLekarzy[0];
			}
			else if (efekt == new Vector2(0, 4))
			{
				++ileLekarzy[1];
			}
		}
		int leczenie = 0;
		Dane leczyDane = default(Dane);
		for (; leczenie < 2; ++leczenie)
		{
			int lekarz = 0;
			for (; lekarz < ileLekarzy[leczenie]; ++lekarz)
			{
				int wartosc = 100;
				leczyDane = null;
				// Each healer gives +10 (clamped) to the non-leader member with the lowest value
				// under 100. Nobody gains if everyone is at 100.
				foreach (GameObject czlonek in panel.druzyna)
				{
					if (czlonek != lider)
					{
						Dane daneCzlonka = (Dane) czlonek.GetComponent(typeof(Dane));
						if (daneCzlonka.stan[leczenie] < wartosc)
						{
							wartosc = daneCzlonka.stan[leczenie];
							leczyDane = daneCzlonka;
						}
					}
				}
				if (leczyDane)
				{
					leczyDane.stan[leczenie] = Mathf.Clamp(leczyDane.stan[leczenie] + 10, 0, 100);
				}
			}
		}
		foreach (GameObject czlonek in panel.druzyna)
		{
			Dane dane = (Dane) czlonek.GetComponent(typeof(Dane));
			bool spr;
			// Chooses one ailment per member in priority order: (10,1) costs 3, (10,2) costs 5,
			// and health under 60 costs 2.
			if (panel.SprEfekt(dane, new Vector2(10, 1)))
			{
				dolegliwosc = new Vector3(10, 1, 3);
				spr = true;
			}
			else if (panel.SprEfekt(dane, new Vector2(10, 2)))
			{
				dolegliwosc = new Vector3(10, 2, 5);
				spr = true;
			}
			else if (dane.stan[0] < 60)
			{
				dolegliwosc = new Vector3(0, 0, 2);
				spr = true;
			}
			else
			{
				spr = false;
			}
			// When spr is false, dolegliwosc still holds the previous member's ailment, but the
			// spr check keeps such members from getting a request.
			if (!(panel.rezerwy[4] >= dolegliwosc.z))
			{
				continue;
			}
			else if (spr)
			{
				// Clearing first makes ofiary[0] the requester that PrzydzielanieLekowZgoda and
				// PrzydzielanieLekowOdmowa act on.
				Wyczysc();
				ofiary.Add(czlonek);
				string tekst = dane.imie + " want some medicine";
				if (dolegliwosc.x == 10)
				{
					// The effect's display name is the part before the first ';' in the
					// panel.zasoby.efekty entry.
					tekst += ((" for his/her ill (" + panel.zasoby.efekty[(int) dolegliwosc.x, (int) dolegliwosc.y].Split(";"[0])[0]) + "). ");
				}
				else
				{
					tekst += ", because he/she doesn't feel well (" + dane.stan[0] + " hp). ";
				}
				Okno(tekst + "Give him/her? (" + panel.rezerwy[4] + "/" + dolegliwosc.z + ")", "PrzydzielanieLekow");
				while(!gotowy)
				{
					yield return new WaitForEndOfFrame();
				}
				continue;
			}
		}
		Wyczysc();
		zajete = false;
	}
	public virtual  void RozstrzygniecieZagrozenia()
	{
		// The name before ';' with hyphens removed is the handler name: "Frosty-Night" becomes
		// FrostyNight.
		string wynik = zagrozenieTekst[warunek[0]].Split(";"[0])[0];
		SendMessage(wynik.Replace("-", string.Empty));
	}
	public virtual  IEnumerator Stany()
	{
		zajete = true;
		foreach (GameObject czlonek in panel.druzyna)
		{
			Dane dane = (Dane) czlonek.GetComponent(typeof(Dane));
			for (int efekt = 0; efekt < dane.efekty.Count; ++efekt)
			{
				Vector2 vector = dane.efekty[efekt];
				// The effects are (9,0): -11 health and -2 morale; (9,1): -5 health and -12
				// morale; (9,3): +5 morale; the (10,x) effects cost health and can clear at
				// random.
				if (vector == new Vector2(9, 0))
				{
					dane.stan[0] -= 11;
					dane.stan[1] -= 2;
				}
				else if (vector == new Vector2(9, 1))
				{
					dane.stan[0] -= 5;
					dane.stan[1] -= 12;
				}
				else if (vector == new Vector2(9, 3))
				{
					dane.stan[1] += 5;
				}
				else if (vector == new Vector2(10, 0))
				{
					if (!panel.NowaChoroba(czlonek) && UnityEngine.Random.value > 0.4f)
					{
						dane.efekty.Remove(new Vector2(10, 0));
					}
					dane.stan[0] -= 15;
					if (!panel.NowaChoroba(czlonek) && UnityEngine.Random.value > 0.9f)
					{
						dane.efekty.Remove(new Vector2(10, 1));
					}
				}
				else if (vector == new Vector2(10, 1))
				{
					dane.stan[0] -= 15;
					if (!panel.NowaChoroba(czlonek) && UnityEngine.Random.value > 0.9f)
					{
						dane.efekty.Remove(new Vector2(10, 1));
					}
				}
				else if (vector == new Vector2(10, 2))
				{
					dane.stan[0] -= 15;
					if (panel.NowaChoroba(czlonek))
					{
						continue;
					}
					Zawartosc dom = panel.WskazDom(czlonek);
					if (dom)
					{
						// A (10,2) carrier can pass (10,1) to each housemate who is not already
						// ill and whose first effect is not (1,4), each with a 40% chance.
						foreach (GameObject domownik in dom.zawarte)
						{
							Dane dane2 = (Dane) domownik.GetComponent(typeof(Dane));
							if (!panel.SprEfekt(dane2, new Vector2(10, 1)) && !panel.SprEfekt(dane2, new Vector2(10, 2)) && dane2.efekty[0] != new Vector2(1, 4) && UnityEngine.Random.value > 0.6f)
							{
								dane2.efekty.Add(new Vector2(10, 1));
								panel.czlonkowieChoroba.Add(domownik);
							}
						}
					}
				}
				else if (vector == new Vector2(10, 3))
				{
					dane.stan[0] -= 10;
				}
				else if (vector == new Vector2(10, 4) && !panel.NowaChoroba(czlonek) && UnityEngine.Random.value > 0.7f)
				{
					// With a 30% chance, clearing (10,4) restores all three stats from
					// statyOryginalne.
					dane.efekty.Remove(new Vector2(10, 4));
					for (int nowyStan = 0; nowyStan < 3; ++nowyStan)
					{
						dane.staty[nowyStan] = dane.statyOryginalne[nowyStan];
					}
				}
			}
			if (dane.stan[0] <= 0)
			{
				ofiary.Add(czlonek);
			}
			else if (dane.stan[1] < UnityEngine.Random.Range(10, 25) && dane.efekty[0] != new Vector2(1, 2) && dane.gameObject != lider)
			{
				buntownicy.Add(czlonek);
			}
		}
		if (lider)
		{
			daneL.stan[0] = Mathf.Clamp(daneL.stan[0] + 10, 0, 100);
		}
		// Each death shows its own message and costs the others 10 morale, except members whose
		// first effect is (3,1). The extra loss can add more deserters.
		foreach (GameObject ofiara in ofiary)
		{
			panel.UsunCzlonka(ofiara, true);
			OknoKomunikat(((Dane) ofiara.GetComponent(typeof(Dane))).imie + " died. That information wasn't good for mental health of your people.");
			foreach (GameObject czlonek in panel.druzyna)
			{
				Dane dane = (Dane) czlonek.GetComponent(typeof(Dane));
				if (dane.efekty.Count > 0 && dane.efekty[0] == new Vector2(3, 1))
				{
					continue;
				}
				dane.stan[1] = Mathf.Clamp(dane.stan[1] - 10, 0, 100);
				if (dane.stan[1] < UnityEngine.Random.Range(10, 25) && dane.efekty[0] != new Vector2(1, 2) && dane.gameObject != lider && !buntownicy.Contains(czlonek) && !ofiary.Contains(czlonek))
				{
					buntownicy.Add(czlonek);
				}
			}
			while(!gotowy)
			{
				yield return new WaitForEndOfFrame();
			}
		}
		// The share of deserters is taken as a percentage of the team. With 2 of 8 (25%) and
		// leader morale 20, the leader is banished and the deserters stay.
		if (lider && buntownicy.Count * 1f / panel.druzyna.Count * 100 > daneL.stan[1])
		{
			panel.UsunCzlonka(lider, true);
			lider = null;
			OknoKomunikat("People are tired and they lost hope that anything will change. They decide to banish leader.");
			while(!gotowy)
			{
				yield return new WaitForEndOfFrame();
			}
		}
		else
		{
			foreach (GameObject buntownik in buntownicy)
			{
				Dane dane = (Dane) buntownik.GetComponent(typeof(Dane));
				string tekst = "This night " + dane.imie + " left your colony.";
				// A bron value of 0 or more means the deserter leaves with a gun, and the text's
				// final '.' is swapped for that phrase.
				if (dane.bron >= 0)
				{
					tekst = tekst.Remove(tekst.Length - 1);
					tekst += " with his/her gun.";
				}
				panel.UsunCzlonka(buntownik, false);
				OknoKomunikat(tekst);
				while(!gotowy)
				{
					yield return new WaitForEndOfFrame();
				}
			}
		}
		if (panel.druzyna.Count == 0)
		{
			panel.Przegrana("All members of your colony died.");
			// zajete is left true here, so Zdarzenia does not go on to save.
			yield break;
		}
		zajete = false;
	}
	public virtual  void Zagrozenie()
	{
		// Every day number is either odd or even, so this branch runs and Swarm (index 0) is
		// drawn. The offsets are redrawn until |[1]| + |[2]| is at least 2.
		if (panel.dzien % 2 == 1 || panel.dzien % 2 == 0)
		{
			warunek[0] = 0;
			while(true)
			{
				warunek[1] = UnityEngine.Random.Range(-6, 7);
				warunek[2] = UnityEngine.Random.Range(-3, 4);
				if (Mathf.Abs(warunek[1]) + Mathf.Abs(warunek[2]) >= 2)
				{
					break;
				}
			}
		}
		else
		{
			if (!WolneZagrozenia())
			{
				// Once every threat has been drawn, the flags are reset with index 0 kept marked,
				// so only indices 1 and up can be drawn here.
				zagrozenieSpr = new bool[zagrozenieTekst.Length];
				zagrozenieSpr[0] = true;
			}
			while(true)
			{
				warunek[0] = UnityEngine.Random.Range(1, zagrozenieTekst.Length);
				if (!zagrozenieSpr[warunek[0]])
				{
					break;
				}
			}
			zagrozenieSpr[warunek[0]] = true;
		}
		string wydarzenie = zagrozenieTekst[warunek[0]];
		// '*' marks a threat decided right away: OknoZagrozenie runs its handler and opens a
		// choice window.
		if (wydarzenie.Contains("*"))
		{
			warunek[1] = -10;
			OknoZagrozenie(wydarzenie.Split(";"[0])[0]);
		}
		else
		{
			if (wydarzenie.Contains("+"))
			{
				// '+' becomes the wood needed, in integer maths. A roll of 6 at poziom 3 on day 9
				// gives 18/2 + 9/4 = 9 + 2 = 11.
				warunek[1] = UnityEngine.Random.Range(4, 10) * panel.poziom / 2 + panel.dzien / 4;
				wydarzenie = wydarzenie.Replace("+", warunek[1].ToString());
			}
			OknoKomunikat(wydarzenie.Replace("-", " "));
		}
	}
	public virtual  void Conflict()
	{
	}
	public virtual  void ConflictOdmowa()
	{
	}
	public virtual  void ConflictZgoda()
	{
	}
	public virtual  void FrostyNight()
	{
		// rezerwy[2] is wood, which the Frosty-Night text asks for. With enough wood, the required
		// amount is simply used up.
		if (panel.rezerwy[2] >= warunek[1])
		{
			panel.rezerwy[2] -= warunek[1];
			OknoKomunikat("Although the fact that this night was harsh, everybody feel well.");
		}
		else
		{
			int liczCzlonkow = panel.druzyna.Count;
			for (int poz = 0; poz < liczCzlonkow; ++poz)
			{
				// Each member is hit when a 0–100 roll is below warunek[1]*10. With 5, rolls 0–49
				// hit and take 0–19 health. With 11 or more, everyone is hit.
				if (Procent() < warunek[1] * 10)
				{
					GameObject czlonek = panel.druzyna[poz];
					Dane dane = (Dane) czlonek.GetComponent(typeof(Dane));
					dane.stan[0] -= UnityEngine.Random.Range(0, warunek[1] * 4);
					if (!panel.SprEfekt(dane, new Vector2(10, 3)))
					{
						dane.efekty.Add(new Vector2(10, 3));
						panel.czlonkowieChoroba.Add(czlonek);
						// Stats are halved with integer division only when (10,3) is first added.
						for (int nrStatu = 0; nrStatu < 3; ++nrStatu)
						{
							dane.staty[nrStatu] /= 2;
						}
					}
				}
			}
			if (lider)
			{
				daneL.stan[1] -= 5;
			}
			OknoKomunikat("That was horrible night for your people.");
		}
	}
	public virtual  void Swarm()
	{
		// Shows the swarm marker and zeroes every place's swarm danger.
		panel.komendy.mapa.GetChild(0).GetChild(2).gameObject.SetActive(true);
		int nr = 0;
		for (; nr < panel.miejsceZagrozenieRoj.Length; ++nr)
		{
			panel.miejsceZagrozenieRoj[nr] = 0;
		}
	}
	public virtual  void ImprezaOdmowa()
	{
		napis.text = "You don't punish your people for breaking your law and they know that now.";
		// Refusing to punish the party costs 5 leader morale; banishing them gains 5.
		daneL.stan[1] -= 5;
	}
	public virtual  void ImprezaZgoda()
	{
		napis.text = "You banished them. People see that you obey your law and they respect it.";
		daneL.stan[1] += 5;
		foreach (GameObject buntownik in buntownicy)
		{
			panel.UsunCzlonka(buntownik, true);
		}
	}
	public virtual  void PozywienieWalkaOdmowa()
	{
		napis.text = "Your people are very angry! They don't understand why you didn't punish them.";
		// A fight left unpunished costs 10 leader morale; the banishing handler gains 5.
		daneL.stan[1] -= 10;
	}
	public virtual  void PozywienieWalkaZgoda()
	{
		napis.text = "Justice! Your're fair leader.";
		daneL.stan[1] += 5;
		foreach (GameObject buntownik in buntownicy)
		{
			panel.UsunCzlonka(buntownik, true);
		}
	}
	public virtual  void PrzydzielanieLekowOdmowa()
	{
		Dane dane = (Dane) ofiary[0].GetComponent(typeof(Dane));
		napis.text = dane.imie + " is in pain...";
		// Morale loss grows with missing health: at 45 health, the loss is (100 - 45) / 10 = 5.
		dane.stan[1] -= (100 - dane.stan[0]) / 10;
	}
	public virtual  void PrzydzielanieLekowZgoda()
	{
		Dane dane = (Dane) ofiary[0].GetComponent(typeof(Dane));
		napis.text = dane.imie + " is very thankful!";
		panel.rezerwy[4] = (int) (panel.rezerwy[4] - dolegliwosc.z);
		if (dolegliwosc.x == 10)
		{
			// Plain low health (x == 0) has no effect to remove; a disease entry is removed.
			dane.efekty.Remove(new Vector2(dolegliwosc.x, dolegliwosc.y));
		}
		dane.stan[0] = Mathf.Clamp(dane.stan[0] + 40, 0, 100);
	}
	public virtual  void InformacjaAtak()
	{
		string[] rodzajRoba = new string[5];
		rodzajRoba[4] = "jumbo";
		rodzajRoba[3] = "big";
		rodzajRoba[2] = "medium";
		rodzajRoba[1] = "small";
		rodzajRoba[0] = "teeny";
		string wynik = "Next alien's attack:;;";
		// The five counts are read by size index, from teeny (0) to jumbo (4). If all are zero, no
		// window opens and gotowy stays true.
		int[] robInfo = panel.IloscRobali(1);
		int i;
		bool spr = false;
		for (i = 0; i < 5; ++i)
		{
			if (robInfo[i] > 0)
			{
				wynik += robInfo[i] + " " + rodzajRoba[i] + ", ";
				spr = true;
			}
		}
		if (spr)
		{
			wynik = wynik.Remove(wynik.Length - 2);
			OknoKomunikat(wynik);
		}
	}
	public virtual  void Okno(string tekst, string opcja)
	{
		// ';' marks line breaks, so ";;" leaves a blank line.
		napis.text = tekst.Replace(";", "\n");
		opcje[0] = opcja + "Zgoda";
		opcje[1] = opcja + "Odmowa";
		if (!okno.gameObject.activeSelf)
		{
			okno.gameObject.SetActive(true);
		}
		gotowy = false;
		OknoZmiana(true);
	}
	public virtual  void OknoAkcja(int i)
	{
		// The handler writes its answer into napis. OknoZmiana(false) then switches the window to
		// its message layout, and gotowy stays false until OknoZakoncz runs.
		SendMessage(opcje[i]);
		OknoZmiana(false);
	}
	public virtual  void OknoKomunikat(string tekst)
	{
		napis.text = tekst.Replace(";", "\n");
		gotowy = false;
		OknoZmiana(false);
		if (!okno.gameObject.activeSelf)
		{
			okno.gameObject.SetActive(true);
		}
	}
	public virtual  void OknoZagrozenie(string opcja)
	{
		// The threat's handler is sent before the option names are stored; this method sets no
		// text itself.
		SendMessage(opcja);
		opcje[0] = opcja + "Zgoda";
		opcje[1] = opcja + "Odmowa";
		if (!okno.gameObject.activeSelf)
		{
			okno.gameObject.SetActive(true);
		}
		gotowy = false;
		OknoZmiana(true);
	}
	public virtual  void OknoZakoncz()
	{
		gotowy = true;
	}
	public virtual  void OknoZmiana(bool wynik)
	{
		// Children 1 and 2 follow wynik; when the loop ends, i is 3, so child 3 gets the opposite
		// state.
		int i = 1;
		for (; i < 3; ++i)
		{
			okno.GetChild(i).gameObject.SetActive(wynik);
		}
		wynik = (!wynik);
		okno.GetChild(i).gameObject.SetActive(wynik);
	}
	public virtual  void Roj()
	{
		Transform mapa = panel.komendy.mapa.GetChild(0);
		Transform roj = mapa.GetChild(2);
		// The swarm sits 200 local units per offset step.
		Vector2 pozycja = new Vector2(warunek[1] * 200, warunek[2] * 200);
		roj.localPosition = pozycja;
		int roznica = 80;
		int i;
		int oblicz;
		// Base danger starts at 80 and drops 20 per unit of |[1]| + |[2]|. Zagrozenie keeps that
		// sum at 2 or more, so the base is at most 40.
		for (i = 1; i < 3; ++i)
		{
			oblicz = Mathf.Abs(warunek[i]);
			for (; oblicz > 0; --oblicz)
			{
				roznica -= 20;
			}
		}
		if (roznica < 0)
		{
			roznica = 0;
		}
		oblicz = 4;
		for (; oblicz < mapa.childCount; ++oblicz)
		{
			// Map children from index 4 are the places. One within 800 gets 5,000,000/d², so d =
			// 500 gives 20 and d = 100 gives 500; every place also adds the base.
			float dystans = Vector2.Distance(pozycja, mapa.GetChild(oblicz).localPosition);
			if (dystans < 800)
			{
				panel.miejsceZagrozenieRoj[oblicz - 4] = (int) (5000000 / (dystans * dystans));
			}
			panel.miejsceZagrozenieRoj[oblicz - 4] += roznica;
		}
		roj.gameObject.SetActive(true);
	}
	public virtual  bool WolneZagrozenia()
	{
		int wydarzenie = 0;
		// True as soon as any threat has not been drawn yet.
		for (; wydarzenie < zagrozenieSpr.Length; ++wydarzenie)
		{
			if (!zagrozenieSpr[wydarzenie])
			{
				return true;
			}
		}
		return false;
	}
	public virtual  List<GameObject> ZwrocMieszkancowDomu()
	{
		// Picks a random child of "Budynki" tagged "Mieszkanie" and returns that house's zawarte
		// list.
		Transform budynki = panel.swiat.Find("Budynki");
		List<int> wybrane = new List<int>();
		for (int budynek = 0; budynek < budynki.childCount; ++budynek)
		{
			Transform dom = budynki.GetChild(budynek);
			if (dom.tag != "Mieszkanie")
			{
				continue;
			}
			wybrane.Add(budynek);
		}
		return ((Zawartosc) budynki.GetChild(wybrane[UnityEngine.Random.Range(0, wybrane.Count)]).GetComponent(typeof(Zawartosc))).zawarte;
	}
	public virtual  void Start()
	{
		// Each entry has the form handler name, then ";;", then display text. '+' is replaced by
		// the wood amount, and '*' marks a threat that needs an immediate choice.
		zagrozenieTekst = new string[3];
		zagrozenieTekst[0] = "Swarm;;Travelling to a certain place will be much harder.";
		zagrozenieTekst[1] = "Frosty-Night;;Next night will be very cold. You will need + woods to warm everyone.";
		zagrozenieTekst[2] = "Conflict;;* killed one member from other colony. He/She claimed that was in self-defence. Let them exact revenge?";
	}
	public virtual  void Coroutine(string nazwa)
	{
		// Starts a coroutine of this behaviour by method name.
		StartCoroutine(nazwa);
	}
	public virtual  int Procent()
	{
		// The upper bound is exclusive, so results run from 0 to 100 inclusive.
		return UnityEngine.Random.Range(0, 101);
	}
	public virtual  void Wyczysc()
	{
		// New lists are created, so any earlier reference (such as sprawcy) keeps its contents.
		buntownicy = new List<GameObject>();
		ofiary = new List<GameObject>();
	}
}
