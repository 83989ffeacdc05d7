/*
 * Holds a car body's local position, forward direction and scale.
 */
using UnityEngine;
using UnityEngine.UI;
public class TransformPreDefine : MonoBehaviour {
	public Vector3 Position, LookRotation, Scale;
}
