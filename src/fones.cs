/*
 * Scrolls a background tile by a shared speed each frame during play and jumps it 41.28 units
 * ahead once off screen.
 */
using UnityEngine;

public class fones : MonoBehaviour {


public static Vector2 speed;

void Update () {
		
	if (CameraScrpt._gameplay)
	{
		this.transform.Translate(speed);
	
    }	
}

void OnBecameInvisible()
{
	this.transform.position=new Vector3((transform.position.x+41.28f),-18,20);

}

}
