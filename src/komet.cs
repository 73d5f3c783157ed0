/*
 * Flies left at five units per second. Touching the player removes its second child, sends it
 * right with the player's vertical speed and calls Gibel on the player.
 */
using UnityEngine;

public class komet : MonoBehaviour {

Vector2 _velocity;
Vector3 rot;
Rigidbody2D rg;
	
	
	void Start () {
	
	_velocity.x=-5;
	rg = this.GetComponent<Rigidbody2D>();
	rg.velocity=_velocity;
	
	}
	
	
void OnTriggerEnter2D (Collider2D cll)
{
	if (cll.gameObject.tag=="Player")
	{
	// Requires the comet to have at least two children.
	Destroy(this.transform.GetChild(1).gameObject);
	rg.velocity=new Vector2(6,cll.GetComponentInParent<Rigidbody2D>().velocity.y);
	cll.GetComponentInParent<CharacterControll>().Gibel();
	}

}

void OnBecameInvisible()
{
		Destroy(this.gameObject);
}

}
