/*
 * Records a trail of waypoints one unit above the path cleaner every 0.2 seconds. Update scrolls
 * them down at the game's full speed, and waypoints that fall below the player are dropped.
 * Callers read the x of the waypoint closest in height, or bend the whole trail.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Pathfinding : MonoBehaviour
{
	public static Pathfinding I;

	List<Waypoint> waypoints = new List<Waypoint>();


	public class Waypoint
    {
		public Vector3 pos;
    }


	void Awake()
	{
		I = this;
	}


	private IEnumerator Start()
	{
		WaitForSeconds interval = new WaitForSeconds(0.2f);

		while (true)
		{
			yield return interval;

			waypoints.Add(new Waypoint() { pos = PathCleaner.I.transform.position + Vector3.up });
			waypoints.RemoveAll((w) => { return w.pos.y < PlayerShip.I.transform.position.y; });
		}
	}


	void OnDrawGizmos()
    {
		foreach (Waypoint w in waypoints)
        {
			Gizmos.DrawWireCube(w.pos, Vector3.one * 0.2f);
        }
    }


	public float GetNearestWaypointX(Vector3 pos)
	{
		float nearestDist = float.PositiveInfinity;
		Waypoint nearestWaypoint = null;

		foreach (Waypoint wp in waypoints)
		{
			// Waypoints below y = 0 are skipped; if none remain, the method returns 0.
			if (wp.pos.y < 0f)
				continue;

			float dist = Mathf.Abs(pos.y - wp.pos.y);

			if (dist < nearestDist)
			{
				nearestWaypoint = wp;
				nearestDist = dist;
			}
		}

		return nearestWaypoint != null ? nearestWaypoint.pos.x : 0f;
	}


	void Update()
	{
		foreach (Waypoint w in waypoints)
			w.pos.y -= Game.I.fullSpeed * Time.deltaTime;
	}


	public void SetAllPathTo(float x)
    {
		foreach (Waypoint waypoint in waypoints)
		{
			waypoint.pos.x = x;
		}
	}


	public void ExplosiveActiveAt(float explosiveX)
	{
		float targetX = Game.GetDistanceToScreenSide();
		// Aims for half the side distance plus a Util.Rand term scaled by 0.2, on the side
		// opposite the explosive. The lerp moves each waypoint only part of the way per call
		// instead of snapping it.
		targetX = targetX * 0.5f + Util.Rand(targetX) * 0.2f;

		if (explosiveX > 0f)
			targetX = -targetX;

		foreach (Waypoint waypoint in waypoints)
		{
			waypoint.pos.x = Mathf.Lerp(waypoint.pos.x, targetX, Time.deltaTime * 4f);
		}
	}
}
