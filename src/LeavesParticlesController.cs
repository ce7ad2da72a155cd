/*
 * Plays the attached particle system on a timer. Without continuous, it plays once after
 * firstSpawn seconds and again secondSpawn seconds later. With continuous, it plays every
 * intervals seconds for as long as the object lives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LeavesParticlesController : MonoBehaviour 
{
	public bool continuous;
	public float firstSpawn = 5f;
	public float secondSpawn = 15f; //Only if continuous == false
	public float intervals = 15f; // only if continuous == true

	void Start () 
	{
		if(continuous)
		{
			StartCoroutine("LeavesSpawnerContinuous");	
		}
		else
		{
			StartCoroutine("LeavesSpawner");
		}
	}

	IEnumerator LeavesSpawner() 
	{
		yield return new WaitForSeconds(firstSpawn);
		gameObject.GetComponent<ParticleSystem>().Play();
		yield return new WaitForSeconds(secondSpawn);
		// Stopping before the second Play restarts emission for the second burst.
		gameObject.GetComponent<ParticleSystem>().Stop();
		gameObject.GetComponent<ParticleSystem>().Play();
	}

	IEnumerator LeavesSpawnerContinuous() 
	{
		while(true)
		{
			yield return new WaitForSeconds(intervals);
			gameObject.GetComponent<ParticleSystem>().Play();
		}
	}
}
