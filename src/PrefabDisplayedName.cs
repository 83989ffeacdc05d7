/*
 * Holds a name to display and a color for the menu, set per prefab.
 */
using UnityEngine;

public class PrefabDisplayedName : MonoBehaviour
{
	public string displayedName;
    public Color carColorForMenue;
}
