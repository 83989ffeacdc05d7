/*
 * Keeps the player's normal and rare ticket counts in static fields backed by SecurePlayerPrefs
 * under "Tickets" and "RareTickets". Every add or withdraw first reloads the stored count, changes
 * the static copy and writes it back at once, so storage stays the source of truth. The
 * getLastLoaded getters return the cached copy without reading storage. The component reloads on
 * Awake and on each scene load and saves on destroy, while Update copies the counts into inspector
 * fields for display.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LotteryBank : MonoBehaviour {
	private static int Tickets;
	private static int rareTickets;

	public static LotteryBank instance;

	public bool cheatTickets = false;

	//DEBUG
	public int __tickets = 0;
	public int __rareTickets = 0;
	public int __cheatValue = 100;

	void Update() {
		if (cheatTickets == true) {
			// The flag is cleared before adding, so each inspector toggle grants __cheatValue of
			// both kinds exactly once.
			cheatTickets = false;
			addTickets(__cheatValue);
			addRareTickets(__cheatValue);
		}
		__tickets = Tickets;
		__rareTickets = rareTickets;

	}

	void Awake() {
		instance = this;
		Tickets = SecurePlayerPrefs.GetInt("Tickets");
		rareTickets = SecurePlayerPrefs.GetInt("RareTickets");
		SceneManager.sceneLoaded += OnLoad;
	}

	void OnDestroy() {
		saveTickets();
		saveRareTickets();
		instance = null;
		SceneManager.sceneLoaded -= OnLoad;
	}

	void OnLoad (Scene s, LoadSceneMode l) {
		getTickets();
		getRareTickets();
	}

	public static int getTickets() {
		Tickets = SecurePlayerPrefs.GetInt("Tickets");
		return Tickets;
	}

	public static int getRareTickets() {
		rareTickets = SecurePlayerPrefs.GetInt("RareTickets");
		return rareTickets;
	}

	public static int getLastLoadedTickets() {
		return Tickets;
	}

	public static int getLastLoadedRareTickets() {
		return rareTickets;
	}

	public static int addTickets(int ticketsToAdd) {
		getTickets();
		Tickets += ticketsToAdd;
		saveTickets();
		return Tickets;
	}

	public static int addRareTickets(int rareTicketsToAdd) {
		getRareTickets();
		rareTickets += rareTicketsToAdd;
		saveRareTickets();
		return rareTickets;
	}

	public static bool withdrawTickets(int ticketsToWithdraw) {
		getTickets();
		// A withdrawal larger than the stored balance changes and saves nothing; with 5 stored,
		// withdrawing 7 returns false, while withdrawing 5 leaves 0.
		if (ticketsToWithdraw > Tickets)
			return false;
		Tickets -= ticketsToWithdraw;
		saveTickets();
		return true;
	}

	public static bool withdrawRareTickets(int RareTicketsToWithdraw) {
		getRareTickets();
		if (RareTicketsToWithdraw > rareTickets)
			return false;
		rareTickets -= RareTicketsToWithdraw;
		saveRareTickets();
		return true;
	}

	public static void saveTickets() {
		SecurePlayerPrefs.SetInt("Tickets", Tickets);
	}

	public static void saveRareTickets() {
		SecurePlayerPrefs.SetInt("RareTickets", rareTickets);
	}
}
