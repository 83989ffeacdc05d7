/*
 * Each frame writes LotteryBank's last loaded rare ticket count into the attached Text, after
 * Start has called getRareTickets once.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(Text))]

public class ShowRareTickets : MonoBehaviour {

	Text t;
	
	int rareTickets;
	
	void Start () 
	{
		t = gameObject.GetComponent<Text>();
		rareTickets = LotteryBank.getRareTickets();
	}
	
	void Update () 
	{
		t.text = LotteryBank.getLastLoadedRareTickets().ToString();
	}
}
