using System.Collections;
using UnityEngine;
using UnityEngine.AI;
public class MyVehicleTrafficController : MonoBehaviour
{
	public Transform currentVehicle;
	public float DelayForFootPathTraffic = 5f;
	public float distanceBWFootPathTrafficAndVehicle = 20f;
	WaitForSeconds vehicleTrafficDelay;
	WaitForSeconds tempDelay = new WaitForSeconds ( 0.15f);
	
	void Start ()
	{
		StartCoroutine (ManageVehicleTraffic ());
		vehicleTrafficDelay=new WaitForSeconds(DelayForFootPathTraffic);
	}
	void Update(){
	}
	
	IEnumerator ManageVehicleTraffic ()
	{	foreach (Transform traffic in transform) {
			//Checking the traffic distance from this(script object) to current vehicle.
			//Distance between >Max Distance
			if (Vector3.Distance (traffic.position, currentVehicle.position) > distanceBWFootPathTrafficAndVehicle) {
				
				traffic.gameObject.SetActive(false);	//deactiving Traffic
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
				if (traffic.position.y > 0f)
				{
					//Destination is set to the child of traffic, for Balancing Side walk of road.
					traffic.GetComponent<NavMeshAgent>().SetDestination(traffic.GetChild(0).position);
					traffic.LookAt(traffic.GetChild(0));		//Traffic is Faceing to the road
				}
				yield return tempDelay;
			}
		}
		yield return vehicleTrafficDelay;
		// Restarting the coroutine repeats the sweep every DelayForFootPathTraffic seconds.
		StartCoroutine (ManageVehicleTraffic ()); 	//Recurrsion to ended the coroutine
	}
	
	//LateUpdate is called after all Update functions have been called
	void LateUpdate ()
	{		
		foreach (Transform traffic in transform) {
			traffic.Translate (Vector3.one*0.5f*Time.deltaTime);
		}
	}
}
