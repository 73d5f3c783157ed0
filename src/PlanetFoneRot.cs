/*
 * Spins an object while the game clock runs and deactivates its parent once no camera sees it.
 */
using UnityEngine;

public class PlanetFoneRot : MonoBehaviour {

public Vector3 _angle;

	void LateUpdate () {
	
	if (CameraScrpt._goTime)
	{
		this.transform.Rotate(_angle);
	}
			
	}
	
	
	
	void OnBecameInvisible(){
		
	if (this.transform.parent!=null)
	{
		this.transform.parent.gameObject.SetActive(false);
	}
		
		
	}
	
	
}
