// Stand-in for the car-controller asset (not its code): the parts of it that the game calls. Car
// physics is not rebuilt; the start's "move" command does the driving.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
}

public class RCC_Settings
{
	public enum ControllerType
	{
		Keyboard,
		Mobile
	}

	public static RCC_Settings Instance { get; } = new RCC_Settings ();

	// A mobile game's settings: the on-screen controls.
	public ControllerType controllerType = ControllerType.Mobile;
	public bool useSteeringWheelForSteering;
	public bool useAccelerometerForSteering;
}

public class RCC_EnterExitCar : MonoBehaviour
{
	public bool opened;
	public bool temp;

	/// <summary>The driver leaves the car, whose controller turns off.</summary>
	public void GetOut ()
	{
		Debug.Log ("RCC_EnterExitCar: the driver gets out of " + name);
		GetComponent<RCC_CarControllerV3> ().enabled = false;
	}
}

public class RCC_MobileButtons : MonoBehaviour
{
	public float handbrakeInput;

	public void handBrakePressed ()
	{
		handbrakeInput = 1f;
	}

	public void handBrakeReleased ()
	{
		handbrakeInput = 0f;
	}
}
