/*
 * Blinks the level-up text while hiding the info object; the static _mig flag keeps only one blink
 * run going at a time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class level : MonoBehaviour {

public static bool _mig=true;
public Text myText;
public GameObject info;


public void Dificulity()
{
   try {
	
	if (_mig){
		
		_mig=false;
	StartCoroutine("Mig");
	}
   } catch
       {
	
	
	
}
}

IEnumerator Mig()
{
	info.SetActive(false);
	if (this.gameObject)
{	
	for (int i=0; i<6; i++)
	
	{
		myText.enabled=!myText.enabled;
		float time;
		if (myText.enabled) time=0.6f; else time=0.3f;
		
		// Clears the flag and restores info before the final wait, so a new run can start during
		// that last 0.3 or 0.6 seconds.
		if (i>=5) 
		{
		_mig=true;
		info.SetActive(true);
		}
		
		yield return new WaitForSeconds (time);
	}
	
   }
	
}

	
}
