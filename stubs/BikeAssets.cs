// Stand-ins for the bike and weapon assets that the game's scripts drive (outside code, not in this
// repo): BikeControl rides on the ground plane with no physics, BikeCamera follows it and hands it
// the touch inputs, WeaponController fires straight ahead.
using System;
using UnityEngine;

public enum ControlMode { simple, touch }

public class BikeControl : MonoBehaviour
{
	const float MaxSpeed = 20f, Acceleration = 10f, BrakeForce = 25f, BrakeTo = 0.5f, RollingDrag = 4f, NitroBoost = 1.5f;
	const float DegreesPerUnit = 2f;   // at full steer; a held steer value drives a circle

	public bool activeControl = true;
	public ControlMode controlMode = ControlMode.simple;
	public float speed;

	// The touch inputs, handed on by BikeCamera.
	internal float steer, accelForward, accelBack;
	internal bool shift;

	/// <summary>Each physics step: from the AIVehicle2 outputs, or in touch mode from the touch
	/// inputs; without activeControl it takes no input and rolls to a stop.</summary>
	void FixedUpdate()
	{
		float accel = 0, turn = 0, rate = RollingDrag;
		bool brake = false, boost = false;
		AIVehicle2 ai = GetComponent<AIVehicle2>();
		if (activeControl && controlMode == ControlMode.touch)
		{
			accel = accelForward; turn = steer; brake = accelBack > 0; boost = shift;
		}
		else if (activeControl && ai)
		{
			accel = ai.AIAccel; turn = ai.AISteer; brake = ai.AIBrake; boost = ai.AIShift;
		}
		float target = accel * MaxSpeed * (boost ? NitroBoost : 1f) * (brake ? BrakeTo : 1f);
		if (brake) rate = BrakeForce;
		else if (target > speed) rate = Acceleration * (boost ? NitroBoost : 1f);
		float step = rate * Time.deltaTime;
		speed = Math.Abs(target - speed) <= step ? target : speed + Math.Sign(target - speed) * step;
		float distance = speed * Time.deltaTime;
		transform.Rotate(Vector3.up, Mathf.Clamp(turn, -1, 1) * DegreesPerUnit * distance);
		transform.position = transform.position + transform.TransformDirection(Vector3.forward) * distance;
	}
}

public class BikeCamera : MonoBehaviour
{
	public Transform target;

	BikeControl Bike { get { return target ? target.GetComponent<BikeControl>() : null; } }

	void LateUpdate()
	{
		if (!target) return;
		Vector3 back = target.TransformDirection(Vector3.forward) * -6f;
		transform.position = target.position + back + Vector3.up * 2.5f;
		transform.LookAt(target.position, Vector3.up);
	}

	public void BikeSteer(float amount) { if (Bike) Bike.steer = amount; }
	public void BikeAccelForward(float amount) { if (Bike) Bike.accelForward = amount; }
	public void BikeAccelBack(float amount) { if (Bike) Bike.accelBack = amount; }
	public void BikeShift(bool shifting) { if (Bike) Bike.shift = shifting; }

	/// <summary>Sets the bike upright on its heading and stops it.</summary>
	public void RestBike()
	{
		if (!Bike) return;
		Vector3 heading = target.TransformDirection(Vector3.forward);
		heading.y = 0;
		target.rotation = Quaternion.LookRotation(heading, Vector3.up);
		Bike.speed = 0;
	}
}

namespace HWRWeaponSystem
{
	/// <summary>Marks the weapon holder.</summary>
	public class GunHanddle : MonoBehaviour { }

	public class WeaponController : MonoBehaviour
	{
		public GameObject[] weapons;
		public int currentWeapon;
		public float range = 60f;

		public void SwitchWeapon()
		{
			currentWeapon = (currentWeapon + 1) % weapons.Length;
			Console.WriteLine("[weapon] " + weapons[currentWeapon].name + " ready");
		}

		/// <summary>Fires straight ahead: the first collider within range that is not part of its
		/// own vehicle is hit, and its root object gets OnDead.</summary>
		public void LaunchWeapon()
		{
			Transform own = transform.root;
			RaycastHit hit;
			bool hits = Physics.Cast(own.position, own.TransformDirection(Vector3.forward), out hit, range,
				c => !c.isTrigger && c.transform.root != own);
			Console.WriteLine("[weapon] " + own.name + " fires " + weapons[currentWeapon].name + (hits ? " and hits " + hit.transform.root.name : ""));
			if (hits) hit.transform.root.gameObject.Send("OnDead", null);
		}
	}
}
