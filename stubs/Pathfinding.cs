// Stand-in for the A* Pathfinding Project's Seeker and Path. There is no graph here: a path runs straight from
// start to end, with a point at least every unit of its length. Seeker stands outside the namespace, as the
// game's scripts name it.
using System;
using Pathfinding;
using UnityEngine;

namespace Pathfinding
{
	public delegate void OnPathDelegate(Path p);

	public class Path
	{
		public bool error;
		public Vector3[] vectorPath;
	}
}

public class Seeker : MonoBehaviour
{
	public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback)
	{
		int steps = Math.Max(1, (int)Math.Ceiling(Vector3.Distance(start, end)));
		Path p = new Path { vectorPath = new Vector3[steps + 1] };
		for (int i = 0; i <= steps; i++) p.vectorPath[i] = start + (end - start) * ((float)i / steps);
		callback(p);
		return p;
	}
}
