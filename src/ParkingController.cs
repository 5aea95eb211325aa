/*
 * Tracks a vehicle parking on this lot and runs the passenger exchange that follows. Vehicle
 * trigger hits are counted, and once four are inside, stay time builds up and is reported to the
 * HUD as a fill. When the required time is reached, the vehicle is aligned with the lot and the
 * lot's colliders, minimap item and children are removed. Two coroutines then move boarding and
 * alighting passengers, each step raising a counter. When both counts are complete, CloseDoor
 * activates the next lot or ends the level.
 */
using System.Collections;
using UnityEngine;
public class ParkingController : MonoBehaviour
{
	public GameObject nextParkingLot;
	public GameObject[] passengersUp;
	public GameObject[] passengersDown;
	public float timeRequiredForParkingStay=5f;
	
	/// <summary>
	/// Number of vehicle colliders currently inside this lot's triggers; four or more means the
	/// vehicle counts as fully parked.
	/// </summary>
	private int triggerCounter;
	private int upCounter; 	//passengerUpCounter
	private int downCounter; 	//passengerdowncounter
	private bool isVehicleStayInParking;
	/// <summary>
	/// Reset to 0 only when the count reaches four in OnTriggerEnter, not on exit.
	/// </summary>
	private float currentStayTime;	
	private HUD mHUD;
	
	void Start(){
		mHUD=GameObject.FindGameObjectWithTag ("HUD").GetComponent<HUD>();
	}
	
	private void OnTriggerEnter (Collider other)
	{
		//Somethings enter
		if (other.tag == "Vehicle") {
			triggerCounter++;
			this.gameObject.transform.GetChild(2).gameObject.SetActive(false);
			if (triggerCounter >= 4) {	//All four trigger is hit then stay in parking 
				currentStayTime = 0;
				isVehicleStayInParking = true;
			}
		}
	}
	private void OnTriggerExit (Collider other)
	{
		//Any thing exit
		if (other.tag == "Vehicle") {
			triggerCounter--;
			// Dropping below four cancels the stay and sends 0 to the HUD so its fill clears.
			if (triggerCounter < 4) {
				isVehicleStayInParking=false;
			
				if(mHUD!=null)
					mHUD.FilledParkingSprite(0,timeRequiredForParkingStay);
				else{
					// The HUD is looked up again when the cached reference is null.
					mHUD=GameObject.FindGameObjectWithTag ("HUD").GetComponent<HUD>();                
					mHUD.FilledParkingSprite(0,timeRequiredForParkingStay);
				}
			}
		}
	}
	private void OnTriggerStay (Collider other)
	{		
		//Something continously stay in the range of parking for 5s
		if (isVehicleStayInParking) {
			// Example: with four colliders inside, the four calls in one step each add
			// deltaTime/4, so the total grows by one deltaTime per step, and the default 5 s
			// target fills after about 5 s.
			if (other.tag == "Vehicle") {			
				
				// OnTriggerStay fires once per inside collider per physics step, so each call adds
				// its share of the step.
				currentStayTime += Time.deltaTime / triggerCounter;
				
				//It shows the diagram on HUD, how much seconds  by currentStayTime allocated
				if(mHUD!=null)
					mHUD.FilledParkingSprite(currentStayTime,timeRequiredForParkingStay);
				else{
					mHUD=GameObject.FindGameObjectWithTag ("HUD").GetComponent<HUD>();
					mHUD.FilledParkingSprite(currentStayTime,timeRequiredForParkingStay);
				}
				if (currentStayTime >= timeRequiredForParkingStay) {
					Debug.Log ("OnTriggerStat:::");
					// Clearing the flag first stops the other Stay calls in the same step from
					// repeating the completion.
					isVehicleStayInParking = false;
					
					//aligning the vehicle rotation with the parking lot
					other.transform.parent.parent.eulerAngles = this.transform.eulerAngles;
					
					//Disabling minimap item of parking lot and disabling collider of parking lot
					this.GetComponent<bl_MiniMapItem>().DestroyItem(true);
					mHUD.showDoorOpenBTN();					// Showing Door open Button on HUD 
					// Removing every BoxCollider and hiding the children stops further trigger
					// events, so the lot cannot complete twice.
					BoxCollider[] colliders=this.GetComponents<BoxCollider>();
					
					for(int i=0;i<colliders.Length;i++)
						Destroy(colliders[i]);
					
					foreach(Transform child in this.transform){
						child.gameObject.SetActive(false);		//Disabling Trigers of this script which is in parenting order
					}
					
					StartPassengerWalkingIntoTheVehicle (other.transform);
				}
			}
		}
	}

	public void StartPassengerWalkingIntoTheVehicle (Transform bus)
	{
		// The entering collider's grandparent is treated as the vehicle root, which holds the
		// VehicleController and Rigidbody.
		if (bus.parent.parent.GetComponent<VehicleController> ()) {
			Debug.Log("StartPassengerWalkingIntoTheVehicle:::");
			VehicleController vehicle = bus.parent.parent.GetComponent<VehicleController> ();				
			
			// With passengers, the vehicle is made kinematic and both coroutines run side by side;
			// with none, the lot goes straight to the next lot or to the end of the level.
			if ((passengersUp != null && passengersUp.Length > 0) || (passengersDown != null && passengersDown.Length > 0)) {
				bus.parent.parent.GetComponent<Rigidbody>().isKinematic = true;
				StartCoroutine (StartPassengerGoingInsideTheVehicle (vehicle, bus));
				StartCoroutine (StartPassengerGoingOutsideTheVehicle (vehicle, bus));
			} else if (nextParkingLot != null) {                
				nextParkingLot.SetActive (true);
				this.gameObject.SetActive (false);		
				CloseDoor();
			} else {
				if (GameContants.isFreeRideMode) {                    
					mHUD.currentVehicle.transform.parent.GetComponent<LevelLoader>().showNextAutoLevel();                    
				} else {
					mHUD.showLevelCompleteDialogWithDelay (5f);
				}
			}
		} else {
			Debug.Log ("Vehicle Controller Not Found");
		}
	}
	
	IEnumerator StartPassengerGoingInsideTheVehicle (VehicleController vehicle, Transform bus)
	{			
		// The short wait defers the work to a later frame.
		yield return new WaitForSeconds(0.0001f);
		
		if (passengersUp != null && passengersUp.Length > 0) {
			Debug.Log("StartPassengerGoingInsideTheVehicle:::");
			vehicle.GetComponent<Rigidbody>().isKinematic = true;
			for (int i = 0; i < passengersUp.Length; i ++) {
				
				Debug.Log(bus.tag+":TagBusName:"+bus.name);			
				// Passenger i is attached to child i of vehicleEneterencePaths, so that object
				// needs at least as many children as passengersUp has entries.
				passengersUp [i].transform.parent = vehicle.vehicleEneterencePaths.GetChild (i);
				passengersUp [i].transform.localPosition = new Vector3 (0, 0, 0);		
				SoundManager.Instance.PlaySound (0);
				yield return new WaitForSeconds(Random.Range(0,1f));   		//Newly added Delay
				IncreaseUpCounter();
			}
		}
	}	
	
	IEnumerator StartPassengerGoingOutsideTheVehicle (VehicleController vehicle, Transform bus)
	{
		// When nobody boards, the vehicle's paths are reset before unloading.
		if(passengersUp == null || (passengersUp != null && passengersUp.Length==0)){
			vehicle.ResetVehiclePaths ();
		}
		yield return new WaitForSeconds(0.0001f);
		
		if (passengersDown != null && passengersDown.Length > 0) {
			Debug.Log("StartPassengerGoingOutsideTheVehicle:::");
			vehicle.GetComponent<Rigidbody>().isKinematic = true;
			for (int i = 0; i < passengersDown.Length; i ++) {		
				
				passengersDown [i].transform.parent = vehicle.passengerDirection.GetChild (i);
				passengersDown [i].transform.localPosition = new Vector3 (0, 0, 0);
				// Each alighting passenger is snapped to its passengerDirection slot, then
				// reparented above the vehicle root so it stays at that spot outside the vehicle.
				passengersDown [i].transform.parent = bus.parent.parent.parent;
				
				SoundManager.Instance.PlaySound (0);
				
				yield return new WaitForSeconds(Random.Range(0,1f));   		//Newly added Delay
				IncreaseDownCounter();
			}
		}
	}
	
	/// <summary>
	/// Whichever list finishes second calls CloseDoor. For example, with 3 up and 2 down, the last
	/// of the five increments triggers it; an empty list already matches its zero counter.
	/// </summary>
	public void IncreaseUpCounter ()
	{
		upCounter++;
		if (upCounter == passengersUp.Length) {		// if equal to up length move forward
			foreach (GameObject go in passengersUp) {		
				go.transform.localEulerAngles =  new Vector3 (0, 0, 0);
			}
			if (passengersDown != null) {
				if (passengersDown.Length == downCounter) {
					CloseDoor();
				}
			} else {
				CloseDoor();
			}	
		}
	}
	
	public void IncreaseDownCounter ()
	{
		downCounter++;
		if (downCounter == passengersDown.Length) {
			if (passengersUp != null) {
				if (passengersUp.Length == upCounter) {
					CloseDoor();
				}
			} else {
				CloseDoor();
			}
		}
	}
	
	/// <summary>
	/// Without a next lot, free-ride mode asks the LevelLoader on the vehicle's parent for the next
	/// level, and other modes show level complete after 5 s.
	/// </summary>
	void CloseDoor ()
	{
		//Show CloseButton
		mHUD.showDoorCloseBTN();
		if (nextParkingLot != null) {
			nextParkingLot.SetActive (true);
			this.gameObject.SetActive (false);
		} else {
			if (GameContants.isFreeRideMode) {
				mHUD.currentVehicle.transform.parent.GetComponent<LevelLoader>().showNextAutoLevel();                
			} else {
				mHUD.showLevelCompleteDialogWithDelay (5f);
			}
		}
	}
}
