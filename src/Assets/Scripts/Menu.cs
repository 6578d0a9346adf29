/*
 * Runs the main menu as child windows shown one at a time, with a history list so Escape steps
 * back. Button handlers switch windows, quit, or load scene 1 or 2 behind the loading window at
 * index 2. Saved day counts from PlayerPrefs fill the score text.
 */
using UnityEngine;

public class Menu: MonoBehaviour
{
  System.Collections.Generic.List<int> aktywnosc = new System.Collections.Generic.List<int>();
  int dzien, stareOkno;
  GameObject[] okno;
  UnityEngine.UI.Text stary;
  bool zapis;

  public void Start()
  {
    okno = new GameObject[transform.childCount];

    for(int i=0;i<transform.childCount;i++)
      okno[i] = transform.GetChild(i).gameObject;
   
    // With no saved day the continue button is hidden; otherwise a new game first goes through
    // window 1.
    if(PlayerPrefs.GetInt("Dzien") < 1) //zostają same guziki
        okno[0].transform.Find("Kontynuacja").gameObject.SetActive(false);
    else zapis = true;

    // Dots become line breaks below, giving a title, a blank line and one line each from keys
    // Dzien1 to Dzien3.
    string tekst = "Survived days:.";
    tekst += ".Easy:\t\t" + PlayerPrefs.GetInt("Dzien"+1);
    tekst += ".Normal:\t\t" + PlayerPrefs.GetInt("Dzien"+2);
    tekst += ".Hard:\t\t" + PlayerPrefs.GetInt("Dzien"+3);

    (okno[3].transform.GetChild(0).GetComponent(typeof(UnityEngine.UI.Text)) as UnityEngine.UI.Text).text = tekst.Replace(".", "\n");
   
    stareOkno = -1;

    NoweOkno(0);
  }

  public void Update()
  {
    // Going back is blocked while the loading window is shown.
    if(Input.GetKeyDown(KeyCode.Escape) && stareOkno != 2) Cofnij();
  }

  public void NoweOkno(int i)
  {
    okno[i].SetActive(true);
    if(stareOkno >= 0)
    {
      okno[stareOkno].SetActive(false);
      // Only moves to a higher index are recorded, so returning to a lower window adds no history
      // entry.
      if(i > stareOkno) aktywnosc.Add(stareOkno);
    }
    stareOkno = i;
  }

  public void Cofnij()
  {
    int ile = aktywnosc.Count;
    if(ile == 0) return;
    int i = aktywnosc[ile - 1];
    NoweOkno(i);
    aktywnosc.Remove(i);
  }

  public void NowaGra()
  {
    if(zapis) NoweOkno(1);
    else NoweOkno(4); //przejście bezpośrednie do typu gry
  }

  public void Nadpisz()
  {
    PlayerPrefs.SetInt("Dzien", 0);
    NoweOkno(2); //Ładowanie
    UnityEngine.SceneManagement.SceneManager.LoadScene(1);
  }
 
  public void Samouczek()
  {
    NoweOkno(2); //Ładowanie
    UnityEngine.SceneManagement.SceneManager.LoadScene(2);
  }
 
  public void Kontynuuj()
  {
    NoweOkno(2); //Ładowanie
    UnityEngine.SceneManagement.SceneManager.LoadScene(1);
  }

  public void Nowe()
  {
    NoweOkno(2);
    UnityEngine.SceneManagement.SceneManager.LoadScene(1);
  }

  public void Wyjscie()
  {
    Application.Quit();
  }

  /// <summary>
  /// Turns the hovered text red and resets the previously hovered one to white.
  /// </summary>
  public void Enter(UnityEngine.UI.Text tekst)
  {
    tekst.color = new Color32(210,0,0,255);
    if(stary && stary != tekst) Exit(stary);
    stary = tekst;
  }

  public void Exit(UnityEngine.UI.Text tekst)
  {
    tekst.color = new Color32(255,255,255,255);
  }
}
