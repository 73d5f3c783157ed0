/*
 * Deactivates its object 0.4 seconds after each enable, so it can be enabled again later.
 */
using UnityEngine;

public class Smoke : MonoBehaviour {

void OnEnable () 
{
	Invoke("Vikl",0.4f);
}


void Vikl ()
{
	this.gameObject.SetActive(false);
}
}
