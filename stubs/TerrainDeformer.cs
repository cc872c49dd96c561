// Plain stand-in for the terrain deformation script: it keeps and reports each crater it is given.
using System.Collections.Generic;
using UnityEngine;

public class TerrainDeformer : MonoBehaviour
{
	public List<Vector3> craters = new List<Vector3> ();

	public void Damage (Vector3 point, float radius)
	{
		craters.Add (point);
		Debug.Log ("Terrain deformed at " + point + ", radius " + radius);
	}
}
