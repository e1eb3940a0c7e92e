/*
 * On Awake, spawns the vehicle prefab indexed by CurrentSelectedVehicle at this transform and
 * makes it the player's. It disables AIVehicle2, removes NavMeshAgent, switches to touch control,
 * then hands it to the camera and Positioning.
 */
using UnityEngine;
using UnityEngine.AI;

public class SpawnPoint : MonoBehaviour {

    public GameObject[] vehicle;

    private void Awake()
    {
        GameObject playerBike = Instantiate(vehicle[PlayerPrefs.GetInt("CurrentSelectedVehicle", 0)], transform.position, transform.rotation);
        playerBike.GetComponent<AIVehicle2>().enabled = false;
        playerBike.GetComponent<VehiclePosition>().racerName = "Player";
        playerBike.GetComponent<BikeControl>().controlMode = ControlMode.touch;
        Destroy(playerBike.GetComponent<NavMeshAgent>());
        FindObjectOfType<BikeCamera>().target = playerBike.transform;
        FindObjectOfType<Positioning>().AddVehicle(playerBike.transform);
    }
    // Update is called once per frame
    void Update () {
		
	}
}
