/*
 * Makes one instance of each background planet prefab on wake. Every ten seconds it moves the next
 * instance to a random height between -23 and -13 and activates it.
 */
using UnityEngine;
using System.Collections;

public class FonePlanet: MonoBehaviour {

public GameObject[] planet;
GameObject[] prefs;
int count;

	void Awake () {
		prefs=new GameObject[planet.Length];
		
		for (int i=0; i<planet.Length; i++)
		{
			prefs[i]=Instantiate(planet[i],this.transform.position,this.transform.rotation)as GameObject;
			
		}
	}
	
	void Start () {
		StartCoroutine("CreateFone");
		
		
	}
	
IEnumerator CreateFone()
{
	while (this.gameObject)
	{
		// Indices run 1 to 8 and then wrap to 0, so planet needs at least nine entries.
		if (count<(8))
		{
			count++;
			prefs[count].transform.position=new Vector3 (12,Random.Range(-23f,-13f),19);	
			prefs[count].gameObject.SetActive(true);
		}
	   else {
			count=0;
			prefs[count].transform.position=new Vector3 (12,Random.Range(-23f,-13f),19);
			prefs[count].gameObject.SetActive(true);	   
	   }
		yield return new WaitForSeconds(10);
	
	}	
	
}
	
	
}
