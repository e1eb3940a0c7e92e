/*
 * Steers an AI bike each physics step by mixing navmesh steering toward the current waypoint with
 * obstacle raycasts, and fires random nitro bursts; the results land in AIAccel, AISteer, AIBrake
 * and AIShift. SetNextDestination moves the target through the waypoint container and counts laps,
 * and the checkpoint overload also ignores repeated checkpoints and marks the finish. When the
 * enabled field is false, finishing shows the result screen, grants rewards and pauses time. Start
 * must run first, because it fetches the agent and container and picks the first destination.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class AIVehicle2 : MonoBehaviour
{
	public bool destroyed;

	private float rayInput;

	private bool raycasting;

	public bool enabled = true;

	public Transform raycastPoint;

	public LayerMask obstacleLayers = -1;

	public int wideRayLength = 20;

	public int tightRayLength = 20;

	public int sideRayLength = 3;

	[HideInInspector]
	public float AIAccel;

	[HideInInspector]
	public float AISteer;

	[HideInInspector]
	public bool AIBrake;

	[HideInInspector]
	public bool AIShift;

	[HideInInspector]
	public Transform destination;

	private float navigatorInput;

	private NavMeshAgent agent;

	[HideInInspector]
	public int currentLap = 1;

	[HideInInspector]
	public int currentWaypoint;

	[HideInInspector]
	public int totalWaypoint;

	public List<Transform> passedWaypoints = new List<Transform>();

	private RCC_AIWaypointsContainer AIWaypointsContainer;

	private float timeToUseNitro;

	private float timeUsedNitro;

	private void Start()
	{
		agent = GetComponent<NavMeshAgent>();
		// The container must be found before SetNextDestination, which indexes its waypoints list.
		AIWaypointsContainer = FindObjectOfType<RCC_AIWaypointsContainer>();
		SetNextDestination();
		// The first nitro burst comes 25 to 50 seconds after start.
		timeToUseNitro = Random.Range(25f, 50f);
	}

	/// <summary>
	/// Stops the agent and the bike control; FixedUpdate returns early from then on.
	/// </summary>
	private void OnDead()
	{
		destroyed = true;
		agent.enabled = false;
		GetComponent<BikeControl>().activeControl = false;
	}

	private void FixedUpdate()
	{
		if (!enabled)
		{
			return;
		}
		if (destroyed)
		{
			return;
		}
		Navigation();
		FixedRaycasts();
		Nitro();
		// Example: navigatorInput 0.8 plus rayInput 0.5 gives 1.3, which clamps to 1, so AIBrake
		// below turns true because 1 > 0.99.
		AISteer = Mathf.Clamp(navigatorInput + rayInput, -1f, 1f);
		AIBrake = Mathf.Abs(AISteer) > 0.99f;
		// Example: navigatorInput 0.8 and rayInput 0.5 give 1 - (0.08 - 0.05) = 0.97; the result
		// always stays between 0.75 and 1.
		AIAccel = Mathf.Clamp(1f - (Mathf.Abs(navigatorInput / 10f) - Mathf.Abs(rayInput / 10f)), 0.75f, 1f);
	}

	private void Navigation()
	{
		// Takes the sideways (local x) part of the agent's desired velocity, scaled by 1.5, so a
		// lateral 0.5 becomes 0.75.
		navigatorInput = Mathf.Clamp(transform.InverseTransformDirection(agent.desiredVelocity).x * 1.5f, -1f, 1f);
		if (agent.isOnNavMesh)
		{
			agent.SetDestination(destination.position);
		}
	}

	private void FixedRaycasts()
	{
		Vector3 forward = transform.TransformDirection(Vector3.forward);
		Vector3 rayOrigin = new Vector3(transform.localPosition.x, raycastPoint.position.y, transform.localPosition.z);
		RaycastHit hitInfo;
		float rayLength = 0f;
		float rayAngle = 0f;
		float rayWeight = 0f;
		// This loop only draws all six rays in white; the casting happens in the second loop.
		for (int i = 0; i < 6; i++)
		{
			switch (i)
			{
			case 0:
				rayAngle = 25f;
				rayLength = wideRayLength;
				break;
			case 1:
				rayAngle = -25f;
				rayLength = wideRayLength;
				break;
			case 2:
				rayAngle = 7f;
				rayLength = tightRayLength;
				break;
			case 3:
				rayAngle = -7f;
				rayLength = tightRayLength;
				break;
			case 4:
				rayAngle = 90f;
				rayLength = sideRayLength;
				break;
			case 5:
				rayAngle = -90f;
				rayLength = sideRayLength;
				break;
			}
			Debug.DrawRay(rayOrigin, Quaternion.AngleAxis(rayAngle, transform.up) * forward * rayLength, Color.white);
		}
		// Rays at positive angles turn toward the object's right and carry negative weights, so a
		// hit there pushes AISteer negative.
		rayInput = 0f;
		for (int j = 0; j < 6; j++)
		{
			switch (j)
			{
			case 0:
				rayAngle = 25f;
				rayLength = wideRayLength;
				rayWeight = -0.5f;
				break;
			case 1:
				rayAngle = -25f;
				rayLength = wideRayLength;
				rayWeight = 0.5f;
				break;
			case 2:
				rayAngle = 7f;
				rayLength = tightRayLength;
				rayWeight = -1f;
				break;
			case 3:
				rayAngle = -7f;
				rayLength = tightRayLength;
				rayWeight = 1f;
				break;
			case 4:
				rayAngle = 90f;
				rayLength = sideRayLength;
				rayWeight = -1f;
				break;
			case 5:
				rayAngle = -90f;
				rayLength = sideRayLength;
				rayWeight = 1f;
				break;
			}
			// Misses, trigger colliders and hits on this vehicle's own hierarchy add nothing.
			if (!Physics.Raycast(rayOrigin, Quaternion.AngleAxis(rayAngle, transform.up) * forward, out hitInfo, rayLength, obstacleLayers) || hitInfo.collider.isTrigger || hitInfo.transform.root == transform)
			{
				continue;
			}
			Debug.DrawRay(rayOrigin, Quaternion.AngleAxis(rayAngle, transform.up) * forward * rayLength, Color.red);
			// Nearer hits count more: a tight ray (weight 1, length 20) hitting at distance 5 adds
			// 1 * (1 - 0.25) = 0.75. The six terms can add past 1, and FixedUpdate clamps the sum.
			rayInput += Mathf.Lerp(rayWeight, 0f, hitInfo.distance / rayLength);
		}
	}

	private void Nitro()
	{
		timeToUseNitro -= Time.deltaTime;
		// When the countdown ends, it restarts at 25 to 50 s and starts a burst of 2 to 4 s,
		// during which AIShift stays true.
		if (timeToUseNitro <= 0f)
		{
			timeToUseNitro = Random.Range(25f, 50f);
			timeUsedNitro = Random.Range(2f, 4f);
		}
		AIShift = false;
		if (timeUsedNitro > 0f)
		{
			timeUsedNitro -= Time.deltaTime;
			AIShift = true;
			if (timeUsedNitro <= 0f)
			{
				timeUsedNitro = 0f;
			}
		}
	}

	/// <summary>
	/// Advances without checks; wrapping past the last waypoint starts a new lap.
	/// </summary>
	public void SetNextDestination()
	{
		destination = AIWaypointsContainer.waypoints[currentWaypoint];
		currentWaypoint++;
		if (currentWaypoint >= AIWaypointsContainer.waypoints.Count)
		{
			currentWaypoint = 0;
			currentLap++;
		}
	}

	public void SetNextDestination(Transform currentCP)
	{
		// Once every checkpoint has been recorded, the history resets so the next lap can count
		// each one again.
		if (passedWaypoints.Count == AIWaypointsContainer.waypoints.Count)
		{
			passedWaypoints.Clear();
		}
		// A checkpoint already passed this lap is ignored, so triggering it twice does not skip a
		// waypoint.
		foreach (Transform passedWaypoint in passedWaypoints)
		{
			if (passedWaypoint == currentCP)
			{
				return;
			}
		}
		passedWaypoints.Add(currentCP);
		destination = AIWaypointsContainer.waypoints[currentWaypoint];
		currentWaypoint++;
		if (currentWaypoint >= AIWaypointsContainer.waypoints.Count)
		{
			currentWaypoint = 0;
			currentLap++;
            // Example: with raceLaps 3, the third wrap raises currentLap to 4 and marks the
            // vehicle finished.
            if (currentLap > FindObjectOfType<Positioning>().raceLaps)
            {
                GetComponent<VehiclePosition>().finished = true;
                if (!enabled)
                {
                    PlayerFinished();
                }
            }
		}
		totalWaypoint++;
	}

	public void PlayerFinished()
	{
		Positioning positioning = FindObjectOfType<Positioning>();
		VehiclePosition vehiclePosition = GetComponent<VehiclePosition>();
		positioning.finishGui.SetActive(true);
		positioning.finishPlace.text = " You Finished " + vehiclePosition.position + " !!! ";
		// Places 1 to 3 earn 1000, 500 or 250 coins and unlock a level; any lower place sends a
		// failure analytics event instead.
		if (vehiclePosition.position <= 3)
		{
			positioning.finishReward.gameObject.SetActive(true);
			switch (vehiclePosition.position)
			{
			case 1:
				positioning.finishReward.text = "Rewarded Coins: 1000";
				FindObjectOfType<PlayerReward>().Reward(1000);
				break;
			case 2:
				positioning.finishReward.text = "Rewarded Coins: 500";
				FindObjectOfType<PlayerReward>().Reward(500);
				break;
			case 3:
				positioning.finishReward.text = "Rewarded Coins: 250";
				FindObjectOfType<PlayerReward>().Reward(250);
				break;
			}
			positioning.UnlockLevel();
		}
        else
        {
            positioning.finishReward.gameObject.SetActive(false);
			UnityEngine.Analytics.Analytics.CustomEvent("level_" + PlayerPrefs.GetInt("CurrentLevel", 0) + "_failed");
        }
        
        if (AdsManager.Instance)
        {
            AdsManager.Instance.ShowAds(Location.MissionEnd);
        }
        // A time scale of 0 stops FixedUpdate and the game's physics.
        Time.timeScale = 0f;
	}
}
