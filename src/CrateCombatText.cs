/*
 * Creates floating combat texts: create instantiates combatTextPrefab at this object's position
 * (under the garbage object), writes the text into its Text and fires its Animator's "crit" trigger
 * when crit is set, else "dmg", as the damage and drill texts do.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrateCombatText : MonoBehaviour {

	public GameObject combatTextPrefab;

	public void create(string text, bool crit)
	{
		GameObject go = Instantiate(combatTextPrefab);
		go.transform.SetParent(GarbageTag.garbageTransform, false);
		go.transform.position = transform.position;
		Text ctText = go.GetComponentInChildren<Text>();
		Animator ctAnim = go.GetComponentInChildren<Animator>();
		go.SetActive(true);

		if (ctText != null)
		{
			ctText.text = text;
		}
		if (ctAnim != null)
		{
			ctAnim.SetTrigger(crit ? "crit" : "dmg");
		}
	}
}
