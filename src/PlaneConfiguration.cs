/*
 * Holds the display name that PlanePositionMarker shows for a spawned plane.
 */
using UnityEngine;

public class PlaneConfiguration : MonoBehaviour
{
	public string planeName = "Plane_XY";
}
