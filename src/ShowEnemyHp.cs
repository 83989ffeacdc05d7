/*
 * Each frame sets the Slider to the assigned enemy's health divided by its starting health.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (Slider))]
public class ShowEnemyHp : MonoBehaviour 
{
	public EnemyHealth eh;
	Slider s;
	float percentage;
	
	void Start () 
	{
		s= gameObject.GetComponent<Slider>();
	}
	
	void Update () 
	{
		percentage = (float)(eh.__health/eh.__startHealth);
		s.value= percentage;
	}
}
