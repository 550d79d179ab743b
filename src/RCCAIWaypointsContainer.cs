/*
 * Draws editor gizmos for the waypoint list: a cyan sphere and wire sphere on each waypoint, green
 * lines joining consecutive ones, and a line closing the loop.
 */
using UnityEngine;
using System.Collections.Generic;

public class RCCAIWaypointsContainer : MonoBehaviour {

	public List<Transform> waypoints = new List<Transform>();

	void OnDrawGizmos(){

		for (int i = 0; i < waypoints.Count;i++){

			if (!waypoints[i])
				continue;

			Gizmos.color = new Color(0f,1f,1f,0.3f);
			Gizmos.DrawSphere(waypoints[i].transform.position, 2f);
			Gizmos.DrawWireSphere(waypoints[i].transform.position, 20f);

			if(i < waypoints.Count - 1 && waypoints[i] && waypoints[i + 1] && waypoints.Count > 0){

				Gizmos.color = Color.green;

				if (i < waypoints.Count - 1){
					
					Gizmos.DrawLine( waypoints[i].position, waypoints[i + 1].position );
				}
				
				// The loop-closing line needs i at least two below the count, so lists of fewer
				// than three waypoints never get it.
				if (i < waypoints.Count - 2 && waypoints[waypoints.Count - 1] && waypoints[0]){

					Gizmos.DrawLine( ( waypoints[waypoints.Count - 1].position ), waypoints[0].position);

				}

			}

		}
	}

}
