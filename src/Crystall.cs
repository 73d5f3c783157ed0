/*
 * A collectible crystal. On contact with the Player it plays a sound, disables its collider,
 * credits one cash via the camera and is destroyed after the 0.26 s pickup animation. It is also
 * destroyed once offscreen.
 */
using UnityEngine;

public class Crystall : MonoBehaviour {

	public AudioClip monet;

	Animator anim;
    public GameObject bonus;
    /// <summary>
    /// The count is static and shared by every crystal. The first six spawns only increment it, and
    /// after that each new crystal has a 1-in-25 chance to be replaced by a bonus, which resets it.
    /// </summary>
    static int count = 0;

	// Use this for initialization
	void Start () {
        anim = GetComponent<Animator>();
        if (count > 5)
        {
            if (Random.Range(0, 25) == 0)
            {
                count = 0;
                Instantiate(bonus,transform.position,transform.rotation);
                Destroy(gameObject);
            }
        }
        else
        {
            count++;
        }
	}

	void OnTriggerEnter2D(Collider2D cll){
		if (cll.gameObject.tag == "Player") {
			GetComponent<AudioSource> ().PlayOneShot (monet);
			GetComponent<CircleCollider2D> ().enabled = false;
			Camera.main.GetComponent<CameraScrpt> ().CashPlus ();
			transform.GetChild (0).gameObject.SetActive (false);
			anim.SetBool ("Del", true);
			Destroy (gameObject, 0.26f);
		}
	}
	void OnBecameInvisible(){
		Destroy (gameObject);
	}
}
