/*
 * When spr is set, fills a 49 by 49 grid with copies of the second child, spaced 200 units apart.
 * Every column whose index is a multiple of 3 is left out, and so are random horizontal gaps. When
 * spr is not set, existing children are shrunk to a third and those far from the centre are
 * destroyed.
 */
using UnityEngine;

public class LosowaMapa: MonoBehaviour
{
  public bool spr = false;

  public void Start()
  {
    if (spr)
    {
      var płytka = transform.GetChild(1).gameObject;
      System.Collections.Generic.List<Vector2> lista = new System.Collections.Generic.List<Vector2>();

      for(int u=-24; u<= 24; u++)
      {
        for(int d=-24; d <=24; d++)
        {
          bool spr = false;

          // A cell reserved by an earlier gap is skipped, and its entry is removed because each
          // cell is visited only once.
          foreach(Vector2 p in lista)
            if(p.x == u && p.y == d)
            {
              lista.Remove(p);
              spr = true;
              break;
            }

          if(!spr && Random.value >= 0.8f)
          {
            // ile is 1 to 4, so the gap covers 2 to 5 cells; for example, ile 3 reserves u+1 to
            // u+3 on the same row.
            int ile = Random.Range(1,5);
            for(int i=ile; i>=0; i--)
            {
              Vector2 s = new Vector2(u+i,d);
              if(i > 0) lista.Add(s);
            }
            spr = true;
          }

          if(spr || Mathf.Abs(u)%3 == 0) continue;
       
          var kopia = Instantiate(płytka, Vector2.zero, Quaternion.identity).transform;
          kopia.SetParent(transform);
          kopia.localScale = Vector3.one;
          kopia.localPosition = new Vector2(u*200, d*200);
        }
      }
      Destroy(płytka);
    }
    else
      for(int i=transform.childCount-1; i>=0; i--)
      {
        // Destroy takes effect at the end of the frame, so the resize below still runs on the
        // removed child.
        if(Mathf.Abs(transform.GetChild(i).localPosition.y) > 2400) Destroy(transform.GetChild(i).gameObject);

        (transform.GetChild(i).GetComponent(typeof(UnityEngine.UI.Image)) as UnityEngine.UI.Image).rectTransform.sizeDelta /= 3;
        transform.GetChild(i).localPosition /= 3;
      }
  }
}
