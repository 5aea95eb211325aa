using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.AI;

/// <summary>
/// Keeps footpath pedestrians near the player by moving any child farther than
/// distanceBWFootPathTrafficAndVehicle to a random spot nearby.
/// </summary>
public class MyTrafficController : MonoBehaviour
{		//This script used for Footpath traffics like Normal pedestrian traffic

	public Transform currentVehicle;
	public float DelayForFootPathTraffic = 5f;
	public float distanceBWFootPathTrafficAndVehicle = 20f;
	WaitForSeconds footPathDelay;
	WaitForSeconds tempDelay = new WaitForSeconds ( 0.15f);

	Vector3 trafficRotation;
	void Start ()
	{
		StartCoroutine (ManageFootPathTraffic ());
		// The delay is built after the coroutine starts; the first pass reaches this wait only
		// after Start has finished, so it is already set.
		footPathDelay=new WaitForSeconds(DelayForFootPathTraffic);
	}
	
	// This function checks if traffic is too far from vehicle repotision that traffic
	IEnumerator ManageFootPathTraffic ()
	{	
		trafficRotation = new Vector3 (0, currentVehicle.localEulerAngles.y + 45, 0);
		foreach (Transform traffic in transform) {
			
			//Checking the traffic distance from this(script object) to current vehicle.
			//Distance between >Max Distance
			if (Vector3.Distance (traffic.position, currentVehicle.position) > distanceBWFootPathTrafficAndVehicle) {		
				
				traffic.gameObject.SetActive(false);	//deactiving Traffic
				// The agent is disabled while teleporting so the move is not overridden by its
				// navigation.
				traffic.GetComponent<NavMeshAgent>().enabled=false;
				
				//Randomizing the traffic position
				switch (Random.Range(0,100000)%4) {
					
				case 0:
					traffic.position = new Vector3 ((currentVehicle.position.x + Random.Range (10, distanceBWFootPathTrafficAndVehicle-1)), 0.05f, (currentVehicle.position.z + Random.Range ( 10,  distanceBWFootPathTrafficAndVehicle-1)));								
					break;
				case 1:
					traffic.position = new Vector3 ((currentVehicle.position.x - Random.Range (10, distanceBWFootPathTrafficAndVehicle-1)), 0.05f, (currentVehicle.position.z - Random.Range ( 10,  distanceBWFootPathTrafficAndVehicle-1)));							
					break;
				case 2:
					traffic.position = new Vector3 ((currentVehicle.position.x - Random.Range (10, distanceBWFootPathTrafficAndVehicle-1)), 0.05f, (currentVehicle.position.z + Random.Range ( 10,  distanceBWFootPathTrafficAndVehicle-1)));								
					break;
				case 3:
					traffic.position = new Vector3 ((currentVehicle.position.x + Random.Range (10, distanceBWFootPathTrafficAndVehicle-1)), 0.05f, (currentVehicle.position.z - Random.Range ( 10,  distanceBWFootPathTrafficAndVehicle-1)));							
					break;
				}
				
				traffic.GetComponent<NavMeshAgent>().enabled=true;
				traffic.gameObject.SetActive(true); //activing Traffic
				// Only spawns above ground get the vehicle's heading plus 45 degrees.
				if (traffic.position.y > 0)
					traffic.localEulerAngles = trafficRotation;
				
				yield return tempDelay;
			}
		}
		yield return footPathDelay;
		// Starting a fresh coroutine after each pass makes the check repeat every
		// DelayForFootPathTraffic seconds.
		StartCoroutine (ManageFootPathTraffic ()); 	//Recurrsion to ended the coroutine
	}
	
	//LateUpdate is called after all Update functions have been called
	void LateUpdate ()
	{		
		foreach (Transform traffic in transform) {
			// Every child drifts slowly along its own local axes each frame.
			traffic.Translate (Vector3.one*0.5f*Time.deltaTime);
		}
	}
}
