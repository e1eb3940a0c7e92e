/*
 * Passes UI button events to the weapon handler and the bike camera, so the buttons can be wired
 * to this one object.
 */
using UnityEngine;
using HWRWeaponSystem;

public class GuiConnector : MonoBehaviour {

	public FireButtonHandler fireButtonHandler;
	public BikeCamera bikeCamera;

	public void OnBtnChangeWeapon () {
		fireButtonHandler.OnBtnChangeWeapon ();
	}

	public void OnBtnFire (bool firing) {
		fireButtonHandler.OnBtnFire (firing);
	}

	public void RestBike () {
		bikeCamera.RestBike ();
	}

	public void BikeShift (bool Shifting) {
		bikeCamera.BikeShift (Shifting);
	}

	public void BikeSteer (float amount) {
		bikeCamera.BikeSteer (amount);
	}

	public void BikeAccelBack (float amount) {
		bikeCamera.BikeAccelBack (amount);
	}

	public void BikeAccelForward (float amount) {
		bikeCamera.BikeAccelForward (amount);
	}
}
