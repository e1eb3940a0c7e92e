/*
 * Holds an ordered list of waypoint transforms and a mode choosing between following them and
 * chasing one target. In the editor it draws each waypoint as a translucent cyan sphere of radius
 * 2 inside a wire sphere of radius 20, joined to the next by green lines.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[AddComponentMenu("BoneCracker Games/Realistic Car Controller/AI/Waypoints Container")]
public class RCC_AIWaypointsContainer : MonoBehaviour {

    public Type type = Type.FollowWaypoints;
    public Transform target;

    public List<Transform> waypoints = new List<Transform>();

    public enum Type{
        FollowWaypoints,
        ChaseThisObject
    }

    void OnDrawGizmos() {

        for (int i = 0; i < waypoints.Count; i++) {

            Gizmos.color = new Color(0f, 1f, 1f, .3f);
            Gizmos.DrawSphere(waypoints[i].transform.position, 2f);

            Gizmos.DrawWireSphere(waypoints[i].transform.position, 20);


            if (i < waypoints.Count - 1 && waypoints[i] && waypoints[i + 1] && waypoints.Count > 0) {

                Gizmos.color = Color.green;
                
                if (i < waypoints.Count - 1)
                    Gizmos.DrawLine(waypoints[i].position, waypoints[i + 1].position);

                // Closes the loop from the last waypoint to the first; this needs at least three
                // waypoints, since i must stay below Count - 2.
                if (i < waypoints.Count - 2)
                    Gizmos.DrawLine(waypoints[(waypoints.Count - 1)].position, waypoints[0].position);

            }

        }

    }

}
