/*
 * Holds a character's settings and stats and builds its model in Start, keeping one chosen child
 * per element slot and tinting hair, skin and clothes from the Zasoby palettes. After
 * RozpocznijWalke, a coroutine aims at and damages the nearest Robal in range every tenth of a
 * second. Incoming damage lowers stan[0], and dropping below zero hands the object to
 * Panel.UsunCzlonka.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Dane : MonoBehaviour {
	// Ustawienia
	[HideInInspector]
	public bool auto;
	[HideInInspector]
	public int bron;
	public System.Collections.Generic.List<Vector2> efekty = new System.Collections.Generic.List<Vector2>();
	public int[] stan = new int[2];
	[HideInInspector]
	public int[] staty = new int[3];
	[HideInInspector]
	public int[] statyOryginalne = new int[3];
	[HideInInspector]
	public int[] element;
	
	public string imie;
	
	[HideInInspector]
	public Color32 kolorBluza;
	[HideInInspector]
	public int kolorCiala;
	[HideInInspector]
	public Color32 kolorSpodnie;
	[HideInInspector]
	public int kolorWlosow;
	[HideInInspector]
	public int plec;
	[HideInInspector]
	public int obrazenia;
	
	[HideInInspector]
	public int zasieg;
	
	// Model postaci
	public void Start () {
		Zasoby zasoby = (Zasoby) GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(Zasoby));
		
		// Slot 0 is skipped; for each later child slot i, every grandchild except the one at index
		// element[i] is destroyed, so element needs one entry per child from slot 1 on.
		for(int i = 1; i < element.Length; i++){
			var child = transform.GetChild(i);
			for(var j = 0; j < child.childCount; j++) {
				if(j != element[i]) Destroy((child.GetChild(j)).gameObject); 
			}
		}
		
		foreach( Renderer mesh in GetComponentsInChildren<Renderer>()) {
			// The first letter of the renderer's parent name picks the treatment: x for hair, M or
			// K for the body.
			string rodzic = mesh.transform.parent.name.Substring(0, 1);
			
			if( rodzic == "x") {
				mesh.material.color = zasoby.kolorWlosow[kolorWlosow];
			} else if (rodzic == "M" || rodzic == "K") {
				Material[] nowe = new Material[mesh.materials.Length];
				
				for(var i = nowe.Length-1; i >= 0; i-- ) {
					string material = mesh.materials[i].name;
					// Eleven characters are cut from the end of the name, so "Spodnie (Instance)"
					// becomes "Spodnie".
					material = material.Substring(0, material.Length-11);
					
					nowe[i] = mesh.materials[i];
					if(material == "Spodnie") {
						nowe[i].color = kolorSpodnie;
					} else if (material == "Bluza"){
						nowe[i].color = kolorBluza;
					} else if (material == "Cialo"){
						nowe[i].color = zasoby.kolorCiala[kolorCiala];
					}
				}
				// Assigning the array back applies the recoloured materials to the renderer.
				mesh.materials = nowe;
			}
		}
		GetComponent<Animation>()["Armature|stanie"].speed = 0.6f;
	}
	
	public void RozpocznijWalke () {
		StartCoroutine(Szukanie());
	}
	
	// Powstrzymuj robaki
	public IEnumerator Szukanie () {
		var kryt = false;
		var nazwa = "Armature|" + transform.Find("Bronie").GetChild(bron).name;
		
		// Critical hits are on only when the first effect is (1,5), and efekty must not be empty
		// at this point.
		if(efekty[0] == new Vector2(1,5)) {
			kryt = true;
		}
		
		var magazynekMax = 10f;
		var magazynek = magazynekMax;
		
		while(true) {
			yield return new WaitForSeconds(0.1f);
			Vector3 pozycja = transform.position;
			
			// Distances are truncated to whole units, so a bug at 4.9 counts as 4 when compared
			// with zasieg.
			int dystans = 1000;
			GameObject najblizszy = null;
			
			GameObject[] robale = GameObject.FindGameObjectsWithTag("Robal");
			for(int i = 0, l = robale.Length; i < l; i++) {
				float odleglosc = Vector3.Distance(robale[i].transform.position, pozycja);
				if(dystans > odleglosc) {
					dystans = (int)odleglosc;
					najblizszy = robale[i];
				}
			}
			
			// Strzaly
			if(najblizszy && dystans < zasieg) {
				transform.LookAt(najblizszy.transform);
				var dmg = obrazenia;
				magazynek -= 1;
				
				if(kryt) {
					// About one shot in ten does double damage.
					if (Random.value > 0.9f) dmg *= 2;
				}
				
				Robal skrypt = (Robal) najblizszy.GetComponent(typeof(Robal));
				skrypt.Zaatakowano(dmg);
				
				if(!GetComponent<Animation>()[nazwa].enabled) {
					GetComponent<Animation>().Play(nazwa);
				}
				// After a shot the loop waits one extra second, so firing happens about once every
				// 1.1 seconds.
				yield return new WaitForSeconds(1);
			} else {
				if(GetComponent<Animation>()[nazwa].enabled) {
					GetComponent<Animation>().Stop();
				}
			}
		}
	}
	
	public void Zaatakowano (float dmg) {
		// A character already below zero ignores further hits, so Usmierc runs only once from
		// here.
		if(stan[0] < 0) return;
		// With effect (2,3) only about a quarter of hits land; the rest are dodged.
		if(efekty.Count > 0 && efekty[0] == new Vector2(2,3) ) {
			if (!(Random.value < 0.25f) ) {
				return;
			}
		}
		// Damage is multiplied by five, so 3 damage takes 15 off stan[0].
		stan[0] = (int)( stan[0] - (dmg * 5) );
		if(stan[0] < 0) Usmierc();
	}
	
	public void Usmierc () {
		Panel panel = (Panel) GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(Panel));
		panel.UsunCzlonka(this.gameObject, true);
	}
}
