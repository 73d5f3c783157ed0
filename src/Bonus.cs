/*
 * Applies a bonus pickup: it hides and stops both level labels, runs the bonus label's level
 * Dificulity, and credits cash through the camera script.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bonus : MonoBehaviour {

	public Text bonus;
	public Text lev;
	private level lv;
	private level	bs;

    void Start()
    {
		
		lv=lev.GetComponent<level> ();

		bs = bonus.GetComponent<level> ();
    }

	public void Bonuses()
    {
		// Integer Random.Range excludes its maximum, so it is always 0 and case 0 always runs,
		// adding 10*10 = 100 to cashUp.
		switch (Random.Range (0, 1)) {
		case 0:
			bonus.text = "CASH +100";
			lv.StopAllCoroutines ();
			lv.myText.enabled = false;
			bs.StopAllCoroutines ();
			bs.myText.enabled = false;
			level._mig = true;
			bs.Dificulity ();
			Camera.main.GetComponent<CameraScrpt> ().Dificulity (10);
			break;
		}
    }
}
