using UnityEngine;

public class LevelLoader : MonoBehaviour
{	
	public Transform currentVehicle;
	public Transform [] levelsArray = new Transform[GameContants.Total_Levels];
	public Transform vehiclePositions;
	Transform level;

	void Awake(){
		// Free ride picks a random level before placement, so the start point and level prefab
		// match.
		if(GameContants.isFreeRideMode){GameContants.ChangeRandomLevel();}
		// The loader itself is moved to the level's start point, while only the vehicle gets the
		// rotation.
		transform.localPosition = vehiclePositions.GetChild (GameContants.currentLevel).localPosition;
		currentVehicle.localEulerAngles = vehiclePositions.GetChild (GameContants.currentLevel).localEulerAngles;
	}

	// Use this for initialization
	void Start ()
	{
		level = Instantiate (levelsArray [GameContants.currentLevel], new Vector3 (0, 0, 0), Quaternion.identity);
	}	

	public void showNextAutoLevel(){		
		if(GameContants.isFreeRideMode){GameContants.ChangeRandomLevel();}	
		// The earlier level prefab is removed and the vehicle is put at the new level's start point,
		// then Start spawns the new level prefab.
		Destroy (level.gameObject);
		currentVehicle.position = vehiclePositions.GetChild (GameContants.currentLevel).position;
		currentVehicle.eulerAngles = vehiclePositions.GetChild (GameContants.currentLevel).eulerAngles;
		Start();		
	}
}
