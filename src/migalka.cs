/*
 * Makes a respawned ship blink. It swaps the alpha of three child sprites between 0.2 and 1 every
 * _delay seconds, and once Off runs at 2 s, it restores full opacity.
 */
using UnityEngine;

public class migalka : MonoBehaviour {

	public float _delay=1;
	bool _enable = true;
	private Color _alphaState;
	private SpriteRenderer root;
	private SpriteRenderer root1;
	private SpriteRenderer root2;
	// Use this for initialization
	void Start () {
		// Requires child 1 with its own child, and child 2 with its own child; otherwise GetChild
		// throws.
		root = gameObject.transform.GetChild (1).GetComponent<SpriteRenderer> ();
		root1 = gameObject.transform.GetChild (1).transform.GetChild (0).GetComponent<SpriteRenderer> ();
		root2 = gameObject.transform.GetChild (2).transform.GetChild (0).GetComponent<SpriteRenderer> ();
		_alphaState = new Color (1f, 1f, 1f, 0.2f);
		Invoke ("Mig", _delay);
		Invoke ("Off", 2);
	}
	void Mig(){
		root.color = _alphaState;
		root1.color = _alphaState;
		root2.color = _alphaState;
		// The exact float comparison holds because alpha is only ever assigned the literals 0.2f
		// or 1f.
		if (_alphaState.a == 0.2f) {
			_alphaState.a = 1f;
		} else {
			_alphaState.a = 0.2f;
		}
		if (_enable)
			Invoke ("Mig", _delay);
		else
		{
			root.color = new Color(1f, 1f, 1f, 1f);
			root1.color = new Color(1f, 1f, 1f, 1f);
			root2.color = new Color(1f, 1f, 1f, 1f);
		}
	}
	void Off(){
		_enable = false;
	}
}
