/*
 * Drifts slowly right with a random vertical speed and spins while the game clock runs, then
 * destroys itself once off screen.
 */
using UnityEngine;

public class asteroid : MonoBehaviour {
	
	Vector2 _velocity;
	Vector3 rot;

	void Start () {
		
		_velocity.x=0.3f;
		_velocity.y=Random.Range(-0.4f,0.4f);
		
		this.GetComponent<Rigidbody2D>().velocity=_velocity;
		
		// Spin is 0.4–0.6 degrees per frame, in a random direction.
		if (Random.Range(0,2)==0)
		{
		rot.z=Random.Range(-0.6f,-0.4f);
		
		}	else rot.z=Random.Range(0.4f,0.6f);
	
	}
	
	void LateUpdate ()
	{
		if (CameraScrpt._goTime)
		this.transform.Rotate(rot);
		
	}
	
	
	
	void OnBecameInvisible()
	{
		Destroy(this.gameObject);
	}
	
}
