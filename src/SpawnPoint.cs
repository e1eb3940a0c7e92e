using UnityEngine;
using UnityEngine.AI;

public class SpawnPoint : MonoBehaviour {

    public GameObject[] vehicle;

    private void Awake()
    {
        // A missing key selects vehicle 0. The prefab must carry AIVehicle2, VehiclePosition,
        // BikeControl and NavMeshAgent.
        GameObject playebike = (GameObject)Instantiate(vehicle[PlayerPrefs.GetInt("CurrentSelectedVehicle", 0)], transform.position, transform.rotation);
        // The player uses the AI prefab, so AI driving is disabled and touch control set.
        // BikeCamera and Positioning must exist in the scene.
        playebike.GetComponent<AIVehicle2>().enabled = false;
        playebike.GetComponent<VehiclePosition>().racerName = "Player";
        playebike.GetComponent<BikeControl>().controlMode = ControlMode.touch;
        Destroy(playebike.GetComponent<NavMeshAgent>());
        FindObjectOfType<BikeCamera>().target = playebike.transform;
        FindObjectOfType<Positioning>().AddVehicle(playebike.transform);
    }
    // Update is called once per frame
    void Update () {
		
	}
}
