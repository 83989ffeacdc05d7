/*
 * Hides this object and its children by disabling every collider and mesh renderer found below it,
 * while leaving the objects active. The instance points at the most recently awoken one.
 */
using UnityEngine;

public class SetSubElementsDeactivated : MonoBehaviour {

	public static SetSubElementsDeactivated instance;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
	}

	public void setInactive()
	{
		Collider[] colliders = gameObject.GetComponentsInChildren<Collider> ();
		MeshRenderer[] meshRenderers = gameObject.GetComponentsInChildren<MeshRenderer> ();

		foreach (Collider c in colliders) 
		{
			c.enabled = false;
		}

		foreach (MeshRenderer m in meshRenderers) 
		{
			m.enabled = false;
		}
	}
}
