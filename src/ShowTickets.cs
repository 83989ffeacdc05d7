/*
 * Each frame writes LotteryBank's last loaded ticket count into the attached Text, after Start has
 * called getTickets once.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(Text))]

public class ShowTickets : MonoBehaviour {

	Text t;
	
	int tickets;
	
	void Start () 
	{
		t = gameObject.GetComponent<Text>();
		tickets = LotteryBank.getTickets();
	}
	
	void Update () 
	{
		t.text = LotteryBank.getLastLoadedTickets().ToString();
	}
}
