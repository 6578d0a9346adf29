/*
 * Builds randomly generated team members. WylosujCzlonek instantiates one of the ludzie prefabs
 * and attaches Dane. It then rolls the member's body parts, colours, a name not yet used in the
 * Panel team, stats and one starting trait; ZmianyWygladu adjusts the cap for prefab 0. The tables
 * it draws from (trait texts, palettes, names) are filled by Start. Start also writes weapon stats
 * and place loot tables into the sibling Panel and looks up a shader. WylosujCzlonek depends on
 * Start having run, since before that the palettes are null and the name table holds nulls.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
[Serializable]
public class Zasoby : MonoBehaviour
{
 /// <summary>
 /// The chosen index is stored as Dane.plec and used as the row of imiona, which has only two rows,
 /// so more than two prefabs would make the name lookup throw.
 /// </summary>
 public GameObject[] ludzie;
 [HideInInspector]
 public string[,] efekty=new string[11,10];
 [HideInInspector]
 public Color32[] kolorCiala;
 [HideInInspector]
 public Color32[] kolorSpodnie;
 [HideInInspector]
 public Color32[] kolorWlosow;
 [HideInInspector]
 public String[] surowce=new String[10];
 /// <summary>
 /// Twenty-five names per row, picked by Dane.plec.
 /// </summary>
 String[,] imiona=new String[2,25];
 [HideInInspector]
 public Shader shader;


public virtual GameObject WylosujCzlonek()
{
Panel panel=(Panel)GetComponent(typeof(Panel));
int nr=UnityEngine.Random.Range(0,ludzie.Length);
Transform czlowiek=Instantiate(ludzie[nr]).transform;
Dane dane=(Dane)czlowiek.gameObject.AddComponent(typeof(Dane));

dane.plec=nr;
// One slot per child minus two. Slot 0 is never rolled and stays 0, and a prefab with fewer than
// two children gives a negative size.
dane.element=new int[czlowiek.childCount-2];
int i=1;

// Each slot picks a random child of the matching child transform. Afterwards i equals
// element.Length, which ZmianyWygladu uses to reach the last slot.
for(; i<dane.element.Length;i++)
	{
	Transform parent=czlowiek.GetChild(i);
	dane.element[i]=UnityEngine.Random.Range(0,parent.childCount);
	}
bool tracilNos=false;

// Only prefab 0 gets cap checks, and a true result later forces the trait row to 3.
if(nr==0)tracilNos=ZmianyWygladu(czlowiek,dane,i);
var kolor=kolorSpodnie[UnityEngine.Random.Range(0,kolorSpodnie.Length)];
float mnoznik=UnityEngine.Random.Range(0.5f,2);
// Channels are scaled by 0.5 to 2 and truncated to byte. The largest palette channel is 110, and
// 110*2 = 220 stays within a byte.
dane.kolorSpodnie=new Color32((byte)(kolor.r*mnoznik),(byte)(kolor.g*mnoznik),(byte)(kolor.b*mnoznik),kolor.a);
// The int Range excludes its maximum, so each shirt channel is 0 to 199.
dane.kolorBluza=new Color32((byte)UnityEngine.Random.Range(0,200),(byte)UnityEngine.Random.Range(0,200),(byte)UnityEngine.Random.Range(0,200),255);
int nrCiala=UnityEngine.Random.Range(0,kolorCiala.Length);
dane.kolorCiala= nrCiala;
int wlosy;
// Skin indices 7 to 12 are re-rolled until hair is 14 or lower, so they never get hair 15 to 24;
// lighter skin takes any hair colour.
while(true)
{
 wlosy=UnityEngine.Random.Range(0,kolorWlosow.Length);
 if(!(nrCiala>6 && wlosy>14))break;
}
dane.kolorWlosow= wlosy;
 
 bool powtorz=true;
 int liczba=0;
 int wartosc=0;
 // Marks name indices already found in the team so each is counted once.
 bool[] uzyte=new bool[imiona.GetLength(1)];
 String imie=null;

 // Draws from row nr until a name differs from every teammate's. If all 25 are taken, liczba
 // reaches 25 and the loop keeps the last, duplicate name with powtorz still true.
 while(powtorz)
 {
 powtorz=false;
 // imiona.Length counts both rows (50), so half gives indices 0 to 24.
 wartosc=UnityEngine.Random.Range(0,imiona.Length/2);
 if(uzyte[wartosc]){powtorz=true;continue;}
 imie=imiona[nr,wartosc];
 {

 // Every teammate must carry a Dane component or this throws.
 foreach(GameObject czlonek in panel.druzyna)if(czlonek.GetComponent<Dane>().imie==imie)
  {
   uzyte[wartosc]=true;
   liczba++;
   powtorz=true;
   break;
   
  }
 }
 if(liczba==uzyte.Length)break;
 }
  dane.imie=imie;


// Each of three stats takes 0 to 3 from a pool of 10. For example, rolls 3,2,1 leave pula 4 and a
// bonus of 1 to 3.
int pula=10;
 i=0;
for(; i<3; i++)
	{
	 wartosc=UnityEngine.Random.Range(0,4);
	 dane.staty[i]=wartosc;
	 pula-=wartosc;
	}
wartosc=UnityEngine.Random.Range(1,pula);
 // Drawing stat 0 while powtorz is false re-rolls once. With the usual false flag, stat 0 gets the
 // bonus with chance 1/9 and stats 1 and 2 with 4/9 each; after a failed name search every stat
 // has 1/3.
 while(true)
{
i=  UnityEngine.Random.Range(0,3);
if(i==0) if(!powtorz)powtorz=true; else break;
else break;
}
dane.staty[i]+=wartosc;
//statmax osoby
	 liczba=0;
	wartosc=0;

	// The highest stat becomes the trait row, and a tie moves to the later stat on a coin flip.
	// For example, staty 2,4,4 gives row 1 or 2 at 50% each.
	if(!tracilNos)
	{
	 for(i=0; i<3; i++)
if(liczba<dane.staty[i] || ( liczba==dane.staty[i] && UnityEngine.Random.value<0.5f)){liczba=dane.staty[i];wartosc=i;}
	}
else
 wartosc=3;


 // Counts down to the last filled slot: 7 for row 0, 8 for rows 1 and 2, 4 for row 3.
 liczba=10;
while(String.IsNullOrEmpty(efekty[wartosc,liczba-1]))liczba--;
// Trait slots of this row that teammates already hold as their first effect.
List<int> zajete=new List<int>();
foreach(GameObject czlonek in panel.druzyna) {Vector2 efekt=czlonek.GetComponent<Dane>().efekty[0];
	if(efekt.x==wartosc)zajete.Add((int)efekt.y);}

 uzyte=new bool[10];
int cecha=0;
i=0;
// Draws slots until one is not in zajete. Draws of used or empty slots undo the increment, so i
// counts distinct taken slots. When all liczba slots are taken, the loop ends and cecha keeps the
// last drawn, duplicate trait.
for(; i<liczba;i++)
{
 cecha=UnityEngine.Random.Range(0,liczba);
 if(uzyte[cecha]||String.IsNullOrEmpty(efekty[wartosc,cecha])){i--;continue;}

int h;
for(h=0;h<zajete.Count;h++)if(cecha==zajete[h]){uzyte[cecha]=true;break;}
if(h==zajete.Count)break;
}
// Stored as (row, slot), the same pair read from teammates' entry 0 above.
dane.efekty.Add(new Vector2(wartosc,cecha));



// stan, staty and statyOryginalne are written by index, so Dane must already hold arrays with at
// least two and three slots.
dane.stan[0]=100;
dane.stan[1]=100;
dane.bron=-1;
// Copies the stats after the bonus was added.
for(i=0; i<3;i++)
	dane.statyOryginalne[i]=dane.staty[i];

return czlowiek.gameObject;
}
/// <summary>
/// Reads the cap child chosen by the last slot, element[i-1]. A "Psycho" cap resets slots 1 to i-2
/// to child 0 and returns true. "Czapka1" or "Czapka2" resets slot 1 only, and any other cap
/// changes nothing. Transform.Find returns null without a child named Czapka, and then this throws.
/// </summary>
public virtual bool ZmianyWygladu(Transform czlowiek,Dane dane,int i)
{
 Transform czapka=czlowiek.Find("Czapka").GetChild(dane.element[i-1]);
 bool result;
 if(czapka.name=="Psycho")
	{
	 for(int ii=1; ii<=i-2; ii++)
		dane.element[ii]=0;
	 result=true;
	}
 else if(czapka.name=="Czapka1"||czapka.name=="Czapka2")
	{
	 dane.element[1]=0;
	 result=false;
	}
 else result=false;
 return result;


}
/// <summary>
/// BronieStaty and MiejsceSurowce need a Panel on the same GameObject whose arrays are already
/// sized.
/// </summary>
public virtual void  Start()
{


    ZdolnosciSpecjalne();
    Surowce();
    BronieStaty();
    MiejsceSurowce();

    KolorCiala();
    KolorSpodnie();
    KolorWlosow();
    Imiona();
		// Shader.Find returns null if this shader is not included in the build.
		shader= Shader.Find("Legacy Shaders/Diffuse");
}
public virtual void  ZdolnosciSpecjalne()
{
    int wier = 0;
    //plus
    
    //cechy
   
    efekty[wier, 0] = "Recycling;Can create random object from garbage in workshop for free";
    efekty[wier, 1] = "Cooperation;When go with sb to any place then find 2 more item";
    efekty[wier, 2] = "Medic;Can heal one person with lowest hp at every turn";
    efekty[wier, 3] = "Librarian;Finds additional book in library";
    efekty[wier, 4] = "Psychologist;Lifts the mood of one person with lowest morale at every turn";
		
		efekty[wier,5] = "Calm;Avoid problems";
    efekty[wier, 6] = "Sunday driver;Returns liter of fuel after travel";


    wier++;
    efekty[wier, 0] = "Woodsman;Finds additional wood in forest" ;
    efekty[wier, 1] = "Garbage man;Throw out 1 more trash" ;
    efekty[wier, 2] = "Optimist;Never give up";
    efekty[wier, 3] = "Warrior;Can't be killed by alien in travel";
    efekty[wier, 4] = "Healthy as hell;Can't be sick";
		efekty[wier,5] = "Shooter;Critical strike chance";
    efekty[wier, 6] = "Cop;Finds additional ammo on police station";
    efekty[wier, 7] = "Fighter;Win every combat.";


    wier++;
    efekty[wier, 0] = "Runner;Can dodge any danger from aliens when travelling" ;
    efekty[wier, 1] = "Searcher;Has 50% chance to find additional item wherever he/she go" ;
    efekty[wier, 2] = "Driver;If travel by car then he/she finds additional items";
    efekty[wier, 3] = "Ninja;Has 75% chance to dodge alien's attack";
    efekty[wier, 4] = "Wheelman;Take more fuel from gas station if travel by car";
    efekty[wier,5] = "Accuracy;Returns 50% ammo";
    efekty[wier,6] = "Shopaholic;Finds additional item in supermarket";
		efekty[wier,7] = "Rubbery bones;Can't break bone";
    wier++;
    efekty[wier, 0] = "Masochist;Gain morale after losing health" ;
    efekty[wier, 1] = "Ignoramus;Insensitivity to the suffering of others members" ;
    efekty[wier, 2] = "Hate;After banishment this person, your others members gain morale";
    efekty[wier, 3] = "Junkie;This person in hospital finds only medicines";
    wier++;
    // Rows 4 to 8 stay empty; new members only draw from rows 0 to 3.
    wier=9;
    efekty[wier, 0] = "Hunger;Lose health every day";
    efekty[wier, 1] = "Homeless;Lose morale and some health every night";
    efekty[wier,2] = "Leader;No matter what, this person is always the most important";
    efekty[wier,3] = "Satisfied;Every turn gain some morale";
    wier=10;
    efekty[wier, 0] = "Break;For a while he/she is useless";
    efekty[wier, 1] = "Illness;Lose health every day";
    efekty[wier, 2] = "Infectious disease;Lose health every day and has the chance to infect roommates" ;
    efekty[wier, 3] = "Fatal disease;Lose health every day, incurable";
   efekty[wier, 4] = "Frostbite;For a while he/she is weaker";
}
public virtual void  Surowce()
{
// MiejsceSurowce refers to resources by these indices.
surowce[0]="Ammo";
surowce[1]="Special parts";
surowce[2]="Wood";
surowce[3]="Books";
surowce[4]="Medicines";
surowce[5]="Fuel";
surowce[6]="Food";
surowce[7]="Garbage";
surowce[8]="Weapons";
surowce[9]="Members";
}
public virtual void  BronieStaty()
{
 // Five rows of three numbers, so the Panel's array needs at least 5 by 3 entries.
 var bronieStaty=((Panel)GetComponent(typeof(Panel))).bronieStaty;
  bronieStaty[0,0]=1;
  bronieStaty[0,1]=1;
  bronieStaty[0,2]=2;

  bronieStaty[1,0]=1;
  bronieStaty[1,1]=2;
  bronieStaty[1,2]=3;

  bronieStaty[2,0]=2;
  bronieStaty[2,1]=6;
  bronieStaty[2,2]=1;

  bronieStaty[3,0]=3;
  bronieStaty[3,1]=5;
  bronieStaty[3,2]=3;

  bronieStaty[4,0]=1;
  bronieStaty[4,1]=2;
  bronieStaty[4,2]=10;

}
public virtual void  MiejsceSurowce()
{
var miejsceSurowce=((Panel)GetComponent(typeof(Panel))).miejsceSurowce;
var miejsceSzansa=((Panel)GetComponent(typeof(Panel))).miejsceSzansa;

  // Each of seven places lists four indices into surowce (for example 3 Books, 9 Members, 6 Food)
  // with matching weights in miejsceSzansa. Every -1 slot has weight 0, and each row's weights sum
  // to 100, e.g. 55+30+10+5 for place 2.
  miejsceSurowce[0,0]=3;
  miejsceSurowce[0,1]=9;
  miejsceSurowce[0,2]=6;
  miejsceSurowce[0,3]=-1;
miejsceSzansa[0,0]=85;
miejsceSzansa[0,1]=10;
miejsceSzansa[0,2]=5;
miejsceSzansa[0,3]=0;


  miejsceSurowce[1,0]=2;
  miejsceSurowce[1,1]=6;
  miejsceSurowce[1,2]=9;
  miejsceSurowce[1,3]=-1;
miejsceSzansa[1,0]=90;
miejsceSzansa[1,1]=6;
miejsceSzansa[1,2]=4;
miejsceSzansa[1,3]=0;

  miejsceSurowce[2,0]=0;
  miejsceSurowce[2,1]=8;
  miejsceSurowce[2,2]=9;
  miejsceSurowce[2,3]=6;
miejsceSzansa[2,0]=55;
miejsceSzansa[2,1]=30;
miejsceSzansa[2,2]=10;
miejsceSzansa[2,3]=5;

  miejsceSurowce[3,0]=5;
  miejsceSurowce[3,1]=1;
  miejsceSurowce[3,2]=9;
  miejsceSurowce[3,3]=6;
miejsceSzansa[3,0]=90;
miejsceSzansa[3,1]=5;
miejsceSzansa[3,2]=3;
miejsceSzansa[3,3]=2;

  miejsceSurowce[4,0]=6;
  miejsceSurowce[4,1]=9;
  miejsceSurowce[4,2]=4;
  miejsceSurowce[4,3]=3;
miejsceSzansa[4,0]=85;
miejsceSzansa[4,1]=12;
miejsceSzansa[4,2]=2;
miejsceSzansa[4,3]=1;

  miejsceSurowce[5,0]=4;
  miejsceSurowce[5,1]=6;
  miejsceSurowce[5,2]=9;
  miejsceSurowce[5,3]=-1;
miejsceSzansa[5,0]=80;
miejsceSzansa[5,1]=15;
miejsceSzansa[5,2]=5;
miejsceSzansa[5,3]=0;

  miejsceSurowce[6,0]=1;
  miejsceSurowce[6,1]=0;
  miejsceSurowce[6,2]=9;
  miejsceSurowce[6,3]=-1;
miejsceSzansa[6,0]=90;
miejsceSzansa[6,1]=7;
miejsceSzansa[6,2]=3;
miejsceSzansa[6,3]=0;


	var miejsceZagrozenie=((Panel)GetComponent(typeof(Panel))).miejsceZagrozenie;
	// Every place gets the same value.
	for(int i=0; i<miejsceZagrozenie.Length; i++) miejsceZagrozenie[i]=42;
}
public virtual void  KolorCiala()
{
  // Thirteen tones from light to dark; indices above 6 limit hair colour in WylosujCzlonek.
  kolorCiala=new Color32[2+11];

  kolorCiala[0]=new Color32(255,229,200,255 );
  kolorCiala[1]=new Color32(255,218,190,255 );
  kolorCiala[2]=new Color32(255,206,180,255 );
  kolorCiala[3]=new Color32(255,195,170,255 );
  kolorCiala[4]=new Color32(240,184,160,255 );
  kolorCiala[5]=new Color32(225,172,150,255 );
  kolorCiala[6]=new Color32(210,161,140,255 );
  kolorCiala[7]=new Color32(195,149,130,255 );
  kolorCiala[8]=new Color32(180,138,120,255 );
  kolorCiala[9]=new Color32(150,114,100,255 );
  kolorCiala[10]=new Color32(120,92,80,255 );
  kolorCiala[11]=new Color32(90,69,60,255 );
  kolorCiala[12]=new Color32(45,34,30,255 );
}
public virtual void  KolorSpodnie()
{
  // The same blue sits at 0 and 3, so blue is drawn half the time before scaling.
  kolorSpodnie=new Color32[2+0+1+1];

  kolorSpodnie[0]=new Color32(13,45,105,255 );

  kolorSpodnie[1]=new Color32(100,100,100,255 );

  kolorSpodnie[2]=new Color32(110,96,82,255 );
  kolorSpodnie[3]=new Color32(13,45,105,255 );
}
public virtual void  KolorWlosow()
{
  // Twenty-five colours; entries 11 and 12 are equal.
  kolorWlosow=new Color32[2+23];

//czarne
  kolorWlosow[0] = new Color32(9,8,6,255 );

    kolorWlosow[1]=new Color32( 44,34,43,255);
    kolorWlosow[2]=new Color32( 113,99,90,255);
    kolorWlosow[3]=new Color32( 183,166,158,255);
    kolorWlosow[4]=new Color32( 214,196,194,255);

    kolorWlosow[5]=new Color32(  145,85,61,255);
    kolorWlosow[6]=new Color32(  83,61,50,255);
    kolorWlosow[7]=new Color32(  59,48,36,255);
    kolorWlosow[8]=new Color32(  85,72,56,255);
    kolorWlosow[9]=new Color32(  78,67,63,255);
    kolorWlosow[10]=new Color32(  80,68,68,255);
    kolorWlosow[11]=new Color32(  106,78,66,255);
    kolorWlosow[12]=new Color32(  106,78,66,255);
    kolorWlosow[13]=new Color32(  167,133,106,255);

//blond
    kolorWlosow[14]=new Color32( 151,121,97,255);
    kolorWlosow[15]=new Color32( 202,191,177,255);
    kolorWlosow[16]=new Color32( 220,208,186,255);
    kolorWlosow[17]=new Color32( 255,245,225,255);
    kolorWlosow[18]=new Color32( 230,206,168,255);
    kolorWlosow[19]=new Color32( 229,200,168,255);
    kolorWlosow[20]=new Color32( 222,188,153,255);
    kolorWlosow[21]=new Color32( 184,151,120,255);

//rudy
    kolorWlosow[22]=new Color32( 165,107,70,255);
    kolorWlosow[23]=new Color32( 181,82,57,255);
    kolorWlosow[24]=new Color32( 141,74,67,255);
}
public virtual void  Imiona()
{
  imiona[0,0] = "Jacob";
  imiona[0,1] = "Jackson";
  imiona[0,2] = "Ethan";
  imiona[0,3] = "Noah";
  imiona[0,4] = "Logan";
  imiona[0,5] = "Lucas";
  imiona[0,6] = "Jack";
  imiona[0,7] = "Mason";
  imiona[0,8] = "Connor";
  imiona[0,9] = "Ryan";
  imiona[0,10] = "Matthew";
  imiona[0,11] = "Michael";
  imiona[0,12] = "Alexander";
  imiona[0,13] = "Nicholas";
  imiona[0,14] = "Nathan";
  imiona[0,15] = "Dylan";
  imiona[0,16] = "Evan";
  imiona[0,17] = "Benjamin";
  imiona[0,18] = "Andrew";
  imiona[0,19] = "Luke";
  imiona[0,20] = "William";
  imiona[0,21] = "James";
  imiona[0,22] = "Owen";
  imiona[0,23] = "Tyler";
  imiona[0,24] = "Carter";
  imiona[1,0] = "Sophia";
  imiona[1,1] = "Isabella";
  imiona[1,2] = "Olivia";
  imiona[1,3] = "Emma";
  imiona[1,4] = "Chloe";
  imiona[1,5] = "Ava";
  imiona[1,6] = "Lily";
  imiona[1,7] = "Emily";
  imiona[1,8] = "Zoe";
  imiona[1,9] = "Hailey";
  imiona[1,10] = "Riley";
  imiona[1,11] = "Ella";
  imiona[1,12] = "Mia";
  imiona[1,13] = "Kaitlyn";
  imiona[1,14] = "Elizabeth";
  imiona[1,15] = "Sarah";
  imiona[1,16] = "Kylie";
  imiona[1,17] = "Anna";
  imiona[1,18] = "Natalie";
  imiona[1,19] = "Samantha";
  imiona[1,20] = "Charlotte";
  imiona[1,21] = "Claire";
  imiona[1,22] = "Sophie";
  imiona[1,23] = "Taylor";
  imiona[1,24] = "Sydney";
}
public virtual void  Main()
{
}
}
