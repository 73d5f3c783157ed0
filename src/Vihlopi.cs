/*
 * Recycles four pooled smoke objects, moving each in turn to this position and activating it every
 * 0.1 s, so exhaust trails without new instantiation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Vihlopi : MonoBehaviour {

	public GameObject smoke;
	GameObject[] obj=new GameObject[4];

	/// <summary>
	/// The pool is filled in Awake so it exists before Start's coroutine reads it.
	/// </summary>
	void Awake(){
		for (int i = 0; i < obj.Length; i++) {
			obj [i] = Instantiate (smoke, transform.position, transform.rotation)as GameObject;
		}
	}

	void Start(){
		StartCoroutine ("Vihlop");
	}
	IEnumerator Vihlop() {
		while (gameObject)
		{
			for (int i=0;i<obj.Length;i++)
			{
				obj[i].transform.position=transform.position;
				obj[i].SetActive(true);
				yield return new WaitForSeconds (0.1f);
			}
		}
	}
}
