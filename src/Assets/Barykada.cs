/*
 * Health drops by damage reduced by the armour fraction; at zero or below, the GameController's
 * Panel receives the object through Usmierc and this component is destroyed.
 */
using UnityEngine;

[System.Serializable]
public class Barykada : MonoBehaviour {
	public int zdrowie;
	public int obrazenia;
	
	[HideInInspector]
	public int maksymalneZdrowie;
	
	[HideInInspector]
	public float pancerz;
	
	public void Zaatakowano (float dmg) {
		zdrowie = (int) (zdrowie - (dmg - (dmg * pancerz)));
		if(zdrowie <= 0) {
			Panel panel = (Panel) GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(Panel));
			panel.Usmierc("Usmiercanie", gameObject);
			Destroy(this);
		}
	}
}
