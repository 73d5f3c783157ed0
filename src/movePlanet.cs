/*
 * Rotates while game time runs and deactivates itself once out of view.
 */
using UnityEngine;

public class movePlanet : MonoBehaviour {

public Vector3 angle;


	void Update () {
		
		if (CameraScrpt._goTime)
		
		this.transform.Rotate(angle);
		
	}

void OnBecameInvisible(){

this.gameObject.SetActive(false);

}


	
}
