/*
 * A bonus pickup spawned in place of a crystal. On trigger contact it runs Bonuses on the scene
 * object named "Bonus", plays a sound, hides its child and removes itself after 0.26 s.
 */
using UnityEngine;

public class CrystallBonus : MonoBehaviour {

    public GameObject bon;

    public AudioClip monet;

    Animator anim;
    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
        bon = GameObject.Find("Bonus");
    }

    /// <summary>
    /// Unlike Crystall, there is no tag check: any entering collider applies the bonus.
    /// </summary>
    void OnTriggerEnter2D(Collider2D cll)
    {
        bon.GetComponent<Bonus>().Bonuses();
        GetComponent<AudioSource>().PlayOneShot(monet);
        GetComponent<CircleCollider2D>().enabled = false;
        transform.GetChild(0).gameObject.SetActive(false);
        anim.SetBool("Del", true);
        Destroy(gameObject, 0.26f);
    }
    void OnBecameInvisible()
    {
        Destroy(gameObject);
    }
}
