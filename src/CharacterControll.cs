/*
 * Controls the player ship. It moves right each frame by speed.x and jumps on touch or Space by
 * setting its vertical velocity. Touching an Enemy trigger or a Finish collider destroys it. Start
 * hands the horizontal speed to the camera and background scrollers, then applies gravity after
 * 0.1 s and enables the child-1 edge collider after 2 s.
 */
using UnityEngine;

public class CharacterControll : MonoBehaviour {

    public Vector2 speed;

	public AudioClip jum;
	public AudioClip boom;

    public GameObject explosion;

    public float grav;

    Transform myTr;
	AudioSource au;
    Rigidbody2D rgbd;

    void Start()
    {
		
        // The camera translates by the same speed.x per frame, so the ship keeps a fixed screen
        // position.
        Camera.main.GetComponent<CameraScrpt>().speed = speed.x;
        myTr = transform;
        au = GetComponent<AudioSource>();
        rgbd = GetComponent<Rigidbody2D>();
		// Parallax: with speed.x 0.1, planets move -0.035 and backgrounds move -0.02 per step.
		moveFPlanet.moveVect.x=speed.x*-0.35f;
		fones.speed.x=speed.x*-0.2f;
        Invoke("Grav", 0.1f);
        Invoke("NoD",2);
    }
    void Grav()
    {
        rgbd.gravityScale = grav;
    }
    void NoD()
    {
        myTr.GetChild(1).GetComponent<EdgeCollider2D>().enabled = true;
    }
    void Update()
    {
        InptSens();
        InptKlav();
        if (Time.timeScale > 0)
        {
            myTr.Translate(new Vector2(speed.x,0));
        }
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Enemy")
        {
            Gibel();
        }
    }
    void OnCollisionEnter2D(Collision2D cl)
    {
        if (cl.collider.tag == "Finish")
        {
            Gibel();
        }
    }
    public void Gibel()
    {
		Instantiate (explosion, new Vector3 (transform.position.x, transform.position.y, 0.6f), transform.rotation);
		AudioSource.PlayClipAtPoint (boom, transform.position);
		// SaveScore must run before Destroy, while this object still exists.
		Camera.main.GetComponent<CameraScrpt> ().SaveScore ();
		Destroy (gameObject);
	}
    void JumpUp()
    {
		au.PlayOneShot (jum);
        rgbd.velocity=new Vector2(0,speed.y);
    }
    void InptSens()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (Input.GetTouch(i).phase == TouchPhase.Began && Time.timeScale>0)
            {
				// A touch at y 90 or below jumps only when x is under 500. For example, (300, 50)
				// jumps, (600, 50) is ignored, and any touch above y 90 jumps.
				if (!(Input.GetTouch (i).position.y > 90)) {
					if (!(Input.GetTouch(i).position.x<500)) {
						continue;
					}
				}
                JumpUp();
            }
        }
    }
    void InptKlav()
    {
        if (Input.GetKeyDown(KeyCode.Space) && Time.timeScale>0)
        {
            JumpUp();
        }
    }
}
