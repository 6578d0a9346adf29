/*
 * Lets the player pick a team leader from the free team members, showing up to three of them at
 * once and treating the middle one as the current choice. Start either picks the leader at once
 * when only one candidate exists, or sets up the carousel indices and calls Aktualizacja. Zmien
 * shifts every index and redraws, and UstawLidera commits the middle member. Efekty then penalises
 * that member's stan[1] and moves them to the front of the team list.
 */
using System;

[Serializable]
public class WyborLidera : UnityEngine.MonoBehaviour
{
    public virtual void Main()
    {
    }
    public virtual void Start()
    {
        ilosc = panel.druzynaWolni.Count;
        if (ilosc == 1)
        {
            panel.Cofnij();
            panel.lider = panel.druzynaWolni[0];
            Efekty((Dane)panel.lider.GetComponent(typeof(Dane)));
            UnityEngine.Object.Destroy(gameObject);
        }
        else
        {
            // The number of slots is capped at three and at the candidate count, so with two
            // candidates only slots 0 and 1 exist.
            if (ilosc < 3)
                czlonekId = new int[ilosc];
            else
                czlonekId = new int[3];
            czlonek = new UnityEngine.GameObject[czlonekId.Length];
            {
                int i = -1;
                // This fills the indices as -1, 0, 1. Aktualizacja wraps -1 to the last candidate,
                // so the middle slot starts on candidate 0.
                while (i < czlonekId.Length - 1)
                {
                    czlonekId[i + 1] = i;
                    i++;
                }
            }
            obrot[0] = UnityEngine.Quaternion.Euler(0, -(180), 0);
            obrot[1] = UnityEngine.Quaternion.Euler(0, -(165), 0);
            obrot[2] = UnityEngine.Quaternion.Euler(0, -(195), 0);
            // The left and right slots sit at x=±2. The middle one is pulled forward to z=-1, and
            // the side rotations of -165 and -195 angle them inward.
            pozycja[0] = new UnityEngine.Vector3(-(2), -2.1f, 0);
            pozycja[1] = new UnityEngine.Vector3(0, -2.1f, -(1));
            pozycja[2] = new UnityEngine.Vector3(2, -2.1f, 0);
            Aktualizacja();
        }
    }
    public virtual void UstawLidera()
    {
        {
            int i = 0;
            while (i < czlonek.Length)
            {
                czlonek[i].SetActive(false);
                i++;
            }
        }
        panel.Cofnij();
        // The middle slot is the selected one. With two candidates it still holds candidate 0.
        panel.lider = czlonek[1];
        Efekty((Dane)panel.lider.GetComponent(typeof(Dane)));
        panel.druzynaWolni.Remove(panel.lider);
        panel.druzynaWolni.Insert(0, panel.lider);
        UnityEngine.Object.Destroy(gameObject);
    }
    public virtual void Efekty(Dane dane)
    {
        // This halves stan[1], which is shown as Morale. For example, 75 becomes 37.5, and
        // Mathf.Round turns it into 38.
        dane.stan[1] = (int)UnityEngine.Mathf.Round(dane.stan[1] / 100f * 50);
        dane.efekty.Add(new UnityEngine.Vector2(9, 2));
        panel.druzyna.Remove(dane.gameObject);
        panel.druzyna.Insert(0, dane.gameObject);
    }
    public virtual void Update()
    {
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.A) || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.LeftArrow))
            Zmien(-(1));
        else
        {
            if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.D) || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.RightArrow))
                Zmien(1);
        }
    }
    public virtual void Aktualizacja()
    {
        {
            int i = 0;
            while (i < czlonekId.Length)
            {
                if (czlonek[i])
                    czlonek[i].SetActive(false);
                // Indices move by only ±1 per Zmien, so only the two edge values need wrapping.
                // For example, with five candidates, [4,0,1] shifted right becomes [5,1,2] and
                // then [0,1,2].
                if (czlonekId[i] == ilosc)
                    czlonekId[i] = 0;
                else
                {
                    if (czlonekId[i] < 0)
                        czlonekId[i] = ilosc - 1;
                }
                i++;
            }
        }
        {
            int i = 0;
            while (i < czlonekId.Length)
            {
                czlonek[i] = panel.druzynaWolni[czlonekId[i]];
                czlonek[i].SetActive(true);
                czlonek[i].GetComponent<UnityEngine.Animation>().Play("Armature|stanie");
                czlonek[i].transform.position = pozycja[i];
                czlonek[i].transform.rotation = obrot[i];
                if (i == 1)
                {
                    int[] dane = ((Dane)czlonek[i].GetComponent(typeof(Dane))).stan;
                    // The semicolon is swapped for a newline, which puts Health and Morale on
                    // separate lines.
                    string text = "Health: " + dane[0] + ";Morale: " + dane[1];
                    napis.text = text.Replace(";", "\n");
                }
                i++;
            }
        }
    }
    public virtual void Zmien(int kierunek)
    {
        {
            int i = 0;
            while (i < czlonekId.Length)
            {
                czlonekId[i] = czlonekId[i] + kierunek;
                i++;
            }
        }
        Aktualizacja();
    }
    public virtual void Enter(UnityEngine.UI.Text tekst)
    {
        panel.Enter(tekst);
    }
    public virtual void Exit(UnityEngine.UI.Text tekst)
    {
        panel.Exit(tekst);
    }
    public UnityEngine.UI.Text napis;
    [UnityEngine.HideInInspector]
    public Panel panel;
    UnityEngine.GameObject[] czlonek;
    /// <summary>
    /// These hold the indices into panel.druzynaWolni for each shown slot and the objects currently
    /// displayed there.
    /// </summary>
    int[] czlonekId;
    int ilosc;
    UnityEngine.Quaternion[] obrot = new UnityEngine.Quaternion[3];
    UnityEngine.Vector3[] pozycja = new UnityEngine.Vector3[3];
}
