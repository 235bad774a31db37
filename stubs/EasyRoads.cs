/*
 * Replacement for the road component of EasyRoads3D v3 (EasyRoads3Dv3): a road's
 * followTerrainContours flag and its markers, each with followTerrainContours and a position.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EasyRoads3Dv3
{
	public class ERModularRoad : MonoBehaviour
	{
		public bool followTerrainContours = true;
		public List<ERMarker> markers = new List<ERMarker>();
	}

	public class ERMarker
	{
		public bool followTerrainContours = true;
		public Vector3 position;
	}
}
