/*
 * Removes its own game object destr seconds after it starts.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour {

public float destr;

	void Start () {
	
	Destroy(this.gameObject,destr);
	
	}
	
	
	
}
