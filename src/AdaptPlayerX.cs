/*
 * Keeps this object at its starting x and z offset from the Player-tagged object, shifted ZOffset
 * further along z, and leaves y unchanged.
 */
using UnityEngine;

public class AdaptPlayerX : MonoBehaviour {

	GameObject player;
	Vector3 my_pos;
	float deltaX;
	float deltaZ;

	public float ZOffset = 5.0f;

	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag ("Player");
		deltaX = transform.position.x - player.transform.position.x;
		deltaZ = transform.position.z - player.transform.position.z;
	}
	
	// Update is called once per frame
	void Update () {
		my_pos = transform.position;
		// If the object started 10 ahead of the player, it stays 15 ahead with the default
		// ZOffset.
		my_pos.z = deltaZ + player.transform.position.z + ZOffset;
		my_pos.x = deltaX + player.transform.position.x;
		transform.position = my_pos;
	}
}
