/*
 * Fires the current weapon on every frame while the fire button is held. The pressed state is set
 * by OnBtnFire and read in Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace HWRWeaponSystem {
	public class FireButtonHandler : MonoBehaviour
	{

	    public GunHanddle weapon;

		bool firing;
		
	    IEnumerator Start()
	    {
			// The search waits until the end of the first frame, so a weapon set up that frame can
			// be found; until then fire and switch do nothing.
			yield return new WaitForEndOfFrame();
			weapon = FindObjectOfType<GunHanddle>();
	    }
	 
		public void OnBtnFire(bool _firing)
		{
			firing = _firing;
		}

		public void OnBtnChangeWeapon()
		{
	    	if (weapon)
			{
				weapon.GetComponent<WeaponController>().SwitchWeapon();
	    	}
		}

		void Update()
		{
			if (firing && weapon)
			{
				weapon.GetComponent<WeaponController>().LaunchWeapon();
			}
		}
	}
}
