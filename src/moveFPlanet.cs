/*
 * Moves each instance by one shared static vector per frame while game time runs.
 */
using UnityEngine;

public class moveFPlanet : MonoBehaviour {


public static Vector2 moveVect;

	void LateUpdate () {

	if (CameraScrpt._goTime)
	{
		this.transform.Translate(moveVect); 
		
    }


}
}
