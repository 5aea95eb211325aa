using UnityEngine;

public class EnterExitHandler : MonoBehaviour
{

	private RCC_EnterExitCar rcc_car;
	public GameObject playerRefrence;


	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	public void GetOutFromCar ()
	{
		// The component is looked up on every call, so playerRefrence must hold an
		// RCC_EnterExitCar by then.
		rcc_car = playerRefrence.GetComponent<RCC_EnterExitCar> ();		
		// With any other controller type this method does nothing.
		if (RCC_Settings.Instance.controllerType == RCC_Settings.ControllerType.Mobile) {
			rcc_car.GetOut ();
			rcc_car.opened = false;
			rcc_car.temp = false;
		}
	}


}
