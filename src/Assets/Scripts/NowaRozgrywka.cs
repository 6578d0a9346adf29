/*
 * Prepares the Panel on the GameController-tagged object, either for a new game or from a save
 * file. NowaGra stores the difficulty and must set panel before PoczatkoweUstawienia uses it. It
 * then gives scaled starting reserves and four random team members. WczytajGre instead rebuilds
 * the team, defenders, buildings, barricades, traps, weapons and counters from plik.txt, one line
 * per section. Both paths remove this component at the end.
 */
using UnityEngine;
using System.IO;
using System;

public class NowaRozgrywka : MonoBehaviour
{
  public GameObject nowaRozgrywka; //Panel nowej rozgrywki
  [HideInInspector]
  public Panel panel; //Panel w rozgrywce

  public void NowaGra(int i)
  {
    panel  = GameObject.FindGameObjectWithTag ("GameController").GetComponent(typeof(Panel)) as Panel;
    panel.poziom = i;
    PoczatkoweUstawienia(i);
    Destroy(nowaRozgrywka);
    Destroy(this);
  }

  public void PoczatkoweUstawienia(float mnoznik)
  {
    // Difficulty 1, 2 or 3 becomes divisor 0.5, 1 or 1.5, so level 1 gives 4, 6, 20 and 16, and
    // level 3 gives 1, 2, 6 and 5 after truncation.
    mnoznik *= 0.5f;
    panel.rezerwy[1] = (int) (2 / mnoznik); //deski
    panel.rezerwy[2] = (int) (3 / mnoznik); //stal
    panel.rezerwy[5] = (int) (10 / mnoznik); //medykamenty
    panel.rezerwy[6] = (int) (8 / mnoznik); //paliwo

    Zasoby zasoby = GetComponent(typeof(Zasoby)) as Zasoby;
    // Four members are drawn; each is given a place through ZnajdzDom and kept inactive.
    for(int o=4;o>0;o--)
    {
      GameObject czlonek = zasoby.WylosujCzlonek();
      panel.ZnajdzDom(czlonek);
      panel.druzyna.Add(czlonek);
      czlonek.SetActive(false);
    }
  }
 
  public void WczytajGre()
  {
    Zasoby zasoby = GetComponent(typeof(Zasoby)) as Zasoby;

    string sciezka = "";
    // In the editor the path is relative to the working directory.
    if(!Application.isEditor) sciezka = Application.persistentDataPath + "/";

    StreamReader plik = File.OpenText(sciezka + "plik.txt");
    // Each line is a section whose records end with ';' and whose fields are split by ':', so
    // loops stop at Length-1 to skip the empty piece after the last ';'.
    string[] linia = plik.ReadToEnd().Split("\n"[0]);
    plik.Close();

    panel  = GameObject.FindGameObjectWithTag ("GameController").GetComponent(typeof(Panel)) as Panel;

    string[] osoby = linia[0].Split(";"[0]); //znaczniki pozycji
     
    // A person record holds sex, weapon index, effect count n with n pairs, two state values,
    // three stats, three original stats, one value per child beyond two, then name, sweater RGB,
    // skin colour, trousers RGB and hair colour; o tracks the offset past the variable parts.
    for(int j=0;j<osoby.Length-1;j++)
    {
      string[] pola = osoby[j].Split(":"[0]);
     
      int płeć = Int32.Parse(pola[0]);
      var dane = Instantiate(zasoby.ludzie[płeć]).AddComponent(typeof(Dane)) as Dane;
      dane.plec = płeć;
      dane.bron = Int32.Parse(pola[1]);
      // A negative weapon index shows no weapon.
      if(dane.bron >= 0) dane.transform.Find("Bronie").GetChild(dane.bron).gameObject.SetActive(true);
      // With a count of 2, ile is 4, pairs come from fields 3-4 and 5-6, and o ends at 4, so the
      // state values are fields 7 and 8.
      int ile = Int32.Parse(pola[2]) * 2;
      int o = 0;
      for(; o<ile; o+=2) dane.efekty.Add(new Vector2(Int32.Parse(pola[3+o]), Int32.Parse(pola[4+o])));
      dane.stan[0] = Int32.Parse(pola[3+o]);
      dane.stan[1] = Int32.Parse(pola[4+o]);

      for(int k=0; k<3; k++)
      {
        dane.staty[k] = Int32.Parse(pola[o+5]);
        o++;
      }

      for(int k=0; k<3; k++)
      {
        dane.statyOryginalne[k] = Int32.Parse(pola[o+5]);
        o++;
      }

      ile = dane.transform.childCount-2;
      dane.element = new int[ile];
      for(int k=0; k<ile; k++)
      {
        dane.element[k] = Int32.Parse(pola[o+5]);
        o++;
      }

      dane.imie = pola[o+5];
      dane.kolorBluza = new Color32((byte)Int32.Parse(pola[o+6]),(byte)Int32.Parse(pola[o+7]),(byte)Int32.Parse(pola[o+8]), 255);
      dane.kolorCiala = Int32.Parse(pola[o+9]);
      dane.kolorSpodnie = new Color32((byte)Int32.Parse(pola[o+10]),(byte)Int32.Parse(pola[o+11]),(byte)Int32.Parse(pola[o+12]), 255);
      dane.kolorWlosow = Int32.Parse(pola[o+13]);

      panel.druzyna.Add(dane.gameObject);
      dane.gameObject.SetActive(false);
    }

    // Everyone starts homeless and is removed from that list when a building record names them.
    foreach(GameObject czlonek in panel.druzyna) panel.bezdomni.Add(czlonek);

    Transform rodzic = panel.swiat.Find("Obroncy");
    osoby = linia[1].Split(";"[0]); //znaczniki pozycji postaci
    for(int j=0;j<osoby.Length-1;j++)
    {
      string[] pola = osoby[j].Split(":"[0]);
     
      // Fields are team index, x and z, with y set to 0.
      Transform obronca =  panel.druzyna[Int32.Parse(pola[0])].transform;
      Vector3 poz = new Vector3(Int32.Parse(pola[1]), 0, Int32.Parse(pola[2]));
      obronca.SetParent(rodzic);
      obronca.localScale = new Vector3(0.5f,0.5f, 0.5f);
      obronca.position = poz;
      obronca.localRotation = Quaternion.identity;
      obronca.gameObject.SetActive(true);
    }

    rodzic = panel.swiat.Find("Budynki");

    // Buildings already in the scene are destroyed before the saved ones are created.
    for(int j=0;j<rodzic.childCount;j++) Destroy(rodzic.GetChild(j).gameObject);

    osoby = linia[2].Split(";"[0]); //znaczniki wszystkich budynków
    for(int j=0;j<osoby.Length-1;j++)
    {
      string[] pola = osoby[j].Split(":"[0]);
      // Fields are prefab index, x, z, then team indices of occupants; the final field is not read
      // as an occupant.
      int poz = Int32.Parse(pola[0]);
      Transform obj = Instantiate(panel.budynki[poz], new Vector3(float.Parse(pola[1]), 0, Int32.Parse(pola[2])), Quaternion.identity).transform;
      obj.SetParent(rodzic);
      obj.localRotation = Quaternion.Euler(-90,-30,0);
      obj.name = panel.budynki[poz].name + poz + ";";

      for(int o=3; o<pola.Length-1; o++)
      {
        GameObject osoba = panel.druzyna[Int32.Parse(pola[o])];
        (obj.GetComponent(typeof(Zawartosc)) as Zawartosc).zawarte.Add(osoba);
        panel.bezdomni.Remove(osoba);
      }
    }

    rodzic = panel.swiat.Find("Barykady");
    osoby = linia[3].Split(";"[0]); //znaczniki barykad
    for(int j=0;j<osoby.Length-1;j++)
    {
      string[] pola = osoby[j].Split(":"[0]);
      // Fields are prefab index, current health, x and z; maximum health is taken from the
      // prefab's own health.
      int poz = Int32.Parse(pola[0]);
      Transform obj = Instantiate(panel.barykady[poz], new Vector3(Int32.Parse(pola[2]), 0, Int32.Parse(pola[3])), Quaternion.identity).transform;
      obj.SetParent(rodzic);
      obj.localRotation = Quaternion.Euler(-90,0,0);
      obj.name = panel.barykady[poz].name + poz + ";";
      (obj.GetComponent(typeof(Barykada)) as Barykada).zdrowie = Int32.Parse(pola[1]);
      (obj.GetComponent(typeof(Barykada)) as Barykada).maksymalneZdrowie = (panel.barykady[poz].GetComponent(typeof(Barykada)) as Barykada).zdrowie;
    }

    rodzic = panel.swiat.Find("Pulapki");
    osoby = linia[4].Split(";"[0]); //znaczniki pułapek
    for(int j=0;j<osoby.Length-1;j++)
    {
      string[] pola = osoby[j].Split(":"[0]);
      int poz = Int32.Parse(pola[0]);
      Transform obj = Instantiate(panel.pulapki[poz], new Vector3(Int32.Parse(pola[1]), 0, Int32.Parse(pola[2])), Quaternion.identity).transform;
      obj.SetParent(rodzic);
      obj.localRotation = Quaternion.Euler(-90,0,0);
      obj.name = panel.pulapki[poz].name + poz + ";";
    }

    string[] sklad = linia[5].Split(";"[0]); //bronie
    panel.bronieIlosc = Int32.Parse(sklad[0]);
    for(int j=0;j<5;j++) panel.bronie[j] = Int32.Parse(sklad[j+1]);

    sklad = linia[6].Split(";"[0]);
    // Fields are leader flag, day, limitSmieci, threat values from field 3, level at 10, reserves
    // from 11, then barricade armour, barricade level, car count and fuel use at 19 to 22.
    if(sklad[0] == "t") panel.lider = panel.druzyna[0];
    panel.dzien = Int32.Parse(sklad[1]);
    panel.limitSmieci = Int32.Parse(sklad[2]);
    for(int j=0;j<panel.miejsceZagrozenie.Length;j++) panel.miejsceZagrozenie[j] = Int32.Parse(sklad[j+3]);
    panel.poziom = Int32.Parse(sklad[10]);
    for(int j=0;j<panel.rezerwy.Length;j++) panel.rezerwy[j] = Int32.Parse(sklad[j+11]);
    panel.pancerzBarykada = Int32.Parse(sklad[19]);
    panel.poziomBarykada = Int32.Parse(sklad[20]);
    panel.iloscAut = Int32.Parse(sklad[21]);
    panel.spalaniePaliwa = Int32.Parse(sklad[22]);

    sklad = linia[7].Split(";"[0]);
    for(int j=0;j<panel.wydarzenia.warunek.Length;j++) panel.wydarzenia.warunek[j] = Int32.Parse(sklad[j]);

    Destroy(this);
   }
}
