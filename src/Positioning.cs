using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using System;

[System.Serializable]
public class RacerInfo
{	
	public string racerName;
	public GameObject racer;
	public bool finishedRace;
	public int finalStanding;
	public float finishTime;
	public Transform currentWaypoint;
	public int nextWP;
	public float checkpointDistance;
	public float positionScore;
	public float distanceScore;
	public float totalScore;
	public Rigidbody rbody;
	public int position = 1;
	public int lap = 1;			
}

/// <summary>
/// Ranks racers by overallScore every frame and updates the standings text and the player's
/// position and lap.
/// </summary>
public class Positioning : MonoBehaviour {
	
	public int raceLaps;
	public int levelNumToUnlock;

	float[] scores;
	public VehiclePosition[] vehiclePosition;
	public Text[] positionText;
	public Text playerPosition;
	public Text playerLap;
	public GameObject finishGui;
	public Text finishPlace;
	public Text finishReward;

	void Awake()
	{
		// since the size of the list of vehicles within the racer group will be known at runtime, 
		// we have to resize the sorting array
		System.Array.Resize(ref scores, vehiclePosition.Length);
		// Game analytics
		Analytics.CustomEvent("level_" + PlayerPrefs.GetInt("CurrentLevel", 0) + "_started");
	}
	
	void LateUpdate()
	{
			CalculateRacerPositions ();
	}

	void CalculateRacerPositions()
	{
		// transfer scores into array
		for (int i=0; i<vehiclePosition.Length; i += 1)
		{
			scores[i] = vehiclePosition[i].overallScore;
		}
		
		// sort the array
		Array.Sort(scores);
		
		// walk from the highest value in the array and assign it to the first in the race
		bool[] placed = new bool[vehiclePosition.Length];
		for (int i=scores.Length - 1; i >= 0; i--)
		{
			for (int j=0; j<vehiclePosition.Length; j += 1)
			{
				if (scores[i] == vehiclePosition[j].overallScore && !placed[j])
				{
					placed[j] = true;
					positionText[scores.Length - i - 1].text = (scores.Length - i) + "   " + vehiclePosition[j].racerName;
					vehiclePosition[j].position = (scores.Length - i);

					// The racer whose AI is disabled is the player.
					if (!vehiclePosition[j].aIVehicle2.enabled)
					{
						playerPosition.text = " Pos :  " + (scores.Length - i) + "  /  " + vehiclePosition.Length;
						playerLap.text = " Lap :  " + vehiclePosition[j].currentLap + "  /  " + raceLaps;
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Overwrites the last slot instead of growing the array, so the scene must reserve that slot.
	/// </summary>
	public void AddVehicle(Transform vehicle)
	{
		vehiclePosition[vehiclePosition.Length-1] = vehicle.GetComponent<VehiclePosition>();
	}

	public void UnlockLevel()
	{
		// unlock if need
		int currentLevel = PlayerPrefs.GetInt("CurrentLevel", 0);
		int completedLevels = PlayerPrefs.GetInt("CompletedLevels", 0);
		// CompletedLevels only ever increases, e.g. finishing level 2 with 1 recorded stores 3,
		// while replaying level 0 changes nothing.
		if (completedLevels <= currentLevel)
		{
			PlayerPrefs.SetInt ("CompletedLevels", currentLevel + 1);
		}
		// opens levelNumToUnlock's button in the vehicle garage (LevelLocker)
		PlayerPrefs.SetInt ("LevelUnlocked" + levelNumToUnlock, 3);
		// Game analytics
		Analytics.CustomEvent("level_" + PlayerPrefs.GetInt("CurrentLevel", 0) + "_completed");
	}
}
