using UnityEngine;

/// <summary>
/// The bus's passenger points: the children of vehicleEneterencePaths are where boarding passengers
/// stand, those of passengerDirection where alighting ones are put down.
/// </summary>
public class VehicleController : MonoBehaviour
{
	public Transform vehicleEneterencePaths;
	public Transform passengerDirection;

	/// <summary>
	/// Frees the entrance paths for the next boarding: passengers still standing on them move onto
	/// the vehicle itself, where they are.
	/// </summary>
	public void ResetVehiclePaths ()
	{
		foreach (Transform path in vehicleEneterencePaths) {
			foreach (Transform passenger in path)
				passenger.parent = transform;
		}
	}
}
