/*
 * A Unity component for an enemy that walks toward the nearest reachable target and damages
 * people, barricades and itself. Every 0.1 s the Szukanie coroutine sets cel to the closest entry
 * of wrogowie that a box cast finds unblocked, or else to a point on the z = 46 line. While ruch
 * is set, FixedUpdate steps the rigidbody toward cel. Touching a tagged collider starts Atak,
 * which stops movement while the attack animation plays, and traps either pause movement or deal
 * damage.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class Robal : MonoBehaviour
{
    public LayerMask szukanie;
    public LayerMask wykonywanieAtakow;
[UnityEngine.HideInInspector]
public int zdrowie;
[UnityEngine.HideInInspector]
public int obrazenia;
[UnityEngine.HideInInspector]
public Panel panel;
[UnityEngine.HideInInspector]
public Transform[] wrogowie;
bool atak;
bool ruch = true;
private Vector3 cel;
private Vector3 pozycja;
private Vector3 pozycjaPudla;
private Vector3 rozmiarPudla;
public virtual void Start ()
    {
        StartCoroutine(Szukanie());
        GetComponent<Animation>().Play("Armature|chodzenie");
        GetComponent<Animation>()["Armature|atak"].speed = GetComponent<Animation>()["Armature|atak"].speed * 1.25f;
        pozycjaPudla = new Vector3(0, 0.5f, 0);
        // BoxCast takes half extents, so the box spans 4.4 times the x scale horizontally and is
        // thin vertically.
        rozmiarPudla = new Vector3(transform.localScale.x * 2.2f, 0.25f, transform.localScale.x * 2.2f);
    }
    public virtual void FixedUpdate ()
 {
	if(ruch)
	{
    pozycja = transform.position;
    // At z of 46 or more the game is lost, and this is checked on every moving physics step.
    if (!(pozycja.z < 46))
        panel.Przegrana("Aliens destroyed your base.");
    GetComponent<Rigidbody>().position = Vector3.MoveTowards(pozycja, cel, 0.05f);
    transform.LookAt(cel, Vector3.up);
    }
 }
public virtual IEnumerator Szukanie()
{
    int ilosc = wrogowie.Length;
while (true)
{
    yield return new WaitForSeconds(0.1f);
    // Distance is truncated to int, so with targets at 5.7 then 5.3, dystans becomes 5 and 5.3
    // fails the test, keeping the first.
    int dystans = 1000;
    Transform najblizszy = null;

    for (int i = 0; i < ilosc; i++)
    {
        if(!wrogowie[i]) continue;
        float odleglosc = Vector3.Distance(wrogowie[i].position, pozycja);
        // Targets with anything on the szukanie layers in between are skipped.
        if (Physics.BoxCast(pozycja + pozycjaPudla, rozmiarPudla, (wrogowie[i].position - pozycja).normalized, Quaternion.identity, odleglosc, szukanie))
            continue;
        if (!(dystans <= odleglosc))
        {
            dystans = (int)odleglosc;
            najblizszy = wrogowie[i];
        }
    }
    
    if (!najblizszy)
        cel = new Vector3(Mathf.Clamp(pozycja.x, 42, 47), 0, 46);
    else
        cel = najblizszy.position;
}
}
public virtual IEnumerator WykonywanieAtakow()
{
    RaycastHit hit;
    bool atak = false;
while(true)
    {
        // This local atak shadows the field, so after a hit the next cast runs without the 0.1 s
        // wait.
        if(!atak)
            yield return new WaitForSeconds(0.1f);
        else
            atak = false;
        if(Physics.BoxCast(pozycja + pozycjaPudla, rozmiarPudla, (cel - pozycja).normalized, out hit, Quaternion.identity, 0.5f, wykonywanieAtakow))
        {
        if(hit.transform.tag == "Ludzie")
            hit.transform.GetComponent<Dane>().Zaatakowano(obrazenia);
        else
            {
            Barykada barykada = hit.transform.GetComponent<Barykada>();
            barykada.Zaatakowano(obrazenia);
            // A barricade hits back with its own obrazenia.
            Zaatakowano(barykada.obrazenia);
            }
        GetComponent<Animation>().Play("Armature|atak");
        ruch = false;
        atak = true;
        yield return new WaitForSeconds(1.2f);
        GetComponent<Animation>().Play("Armature|chodzenie");
        ruch = true;
        }
    }
}
public virtual void OnTriggerEnter(Collider other)
{
if(other.tag == "Pulapka")
    if(other.name.Substring(0,1) == "P")
        StartCoroutine(BlokujRuch(other.gameObject));
    else
        {
        Zaatakowano(int.Parse(other.name.Split(";"[0])[4]));
        panel.Usmierc("AnimacjaPulapka", other.gameObject);
        }
}
public virtual void OnTriggerStay (Collider other)
{
       if (atak | (other.tag != "Ludzie" & other.tag != "Barykada"))
       return;
     StartCoroutine (Atak());
     if (other.tag == "Ludzie")
         other.transform.GetComponent<Dane>().Zaatakowano(obrazenia);
     else if (other.tag == "Barykada") {
         Barykada barykada = other.transform.GetComponent<Barykada>();
         barykada.Zaatakowano(obrazenia);
         Zaatakowano(barykada.obrazenia);
     }
}
public virtual IEnumerator Atak()
{
	   atak = true;
	   ruch = false;
       GetComponent<Animation>().Play("Armature|atak");
       yield return new WaitForSeconds(1.2f);
       atak = false;
       // Waiting one fixed step lets OnTriggerStay start a new attack before walking resumes.
       yield return new WaitForFixedUpdate();
       if(!atak)
       {
       GetComponent<Animation>().Play("Armature|chodzenie");
       ruch = true;
       }
}
 public virtual IEnumerator BlokujRuch(GameObject obiekt)
 {
     ruch = false;
     yield return new WaitForSeconds(3);
     ruch = true;
     panel.Usmierc("Usmiercanie", obiekt);
 }
 public virtual void Zaatakowano(float dmg)
 {
     // Damage is truncated, and death comes only below zero, so zero health survives.
     zdrowie = (int)(zdrowie - dmg); 
     if (zdrowie < 0)
         Usmierc();
 }
 public virtual void Usmierc()
{
    panel.zyweRobale--;
    // Untagging and destroying this component stop further hits and updates.
    tag = "Untagged";
    panel.Usmierc("Usmiercanie", gameObject);
    Destroy(this);
}
}
