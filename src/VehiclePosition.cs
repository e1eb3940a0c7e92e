using UnityEngine;

public class VehiclePosition : MonoBehaviour
{
    public string racerName;

    [HideInInspector]
    public AIVehicle2 aIVehicle2;
    public int totalWaypoint;
    public int currentLap;

    public float checkpointScore;
    public float distanceScore;
    public float overallScore;
    public Transform checkpoint;

    public int position;
    public bool finished = false;


    void Start()
    {
        aIVehicle2 = GetComponent<AIVehicle2>();

        var container = FindObjectOfType<RCC_AIWaypointsContainer>();
        // Until the first checkpoint is reported, distance is measured to the last waypoint. A
        // non-empty container must exist in the scene.
        checkpoint = container.waypoints[container.waypoints.Count - 1];
    }

    /// <summary>
    /// Each waypoint is worth 10000 points, and distance to the checkpoint adds 10 per unit.
    /// Example: 3 waypoints and 12 units away gives 30000 + 120 = 30120.
    /// </summary>
    public void CalcPositionScores(Transform _checkpoint)
    {
        currentLap = aIVehicle2.currentLap;
        totalWaypoint = aIVehicle2.totalWaypoint;
        checkpointScore = 10000 * totalWaypoint;
        checkpoint = _checkpoint;
        // The finishing checkpoint sets finished before it gets here, and Update stops then, so
        // the overall score is taken here too: a finished racer keeps its distance and its lead.
        overallScore = checkpointScore + distanceScore;
    }

    void Update()
    {
        if (finished) return;

        if (checkpoint)
        {
            distanceScore = Vector3.Distance(transform.position, checkpoint.position) * 10;
        }
        overallScore = checkpointScore + distanceScore;
    }
}
