/*
 * Pairs trigger strings with UnityEvents and fires the matching events when globalMessage is
 * called. It registers itself with GlobalMessageEventManager in Start and unregisters in
 * OnDestroy.
 */
using UnityEngine;
using UnityEngine.Events;

public class GlobalMessageEventReceiver : MonoBehaviour {

	[System.Serializable]
	public class mEvent : UnityEvent
	{
	}

	[System.Serializable]
	public class MessageEvent : System.Object
	{
		public string trigger;
		public mEvent _event;
	}

	public MessageEvent[] MessageEvents;

	// Use this for initialization
	void Start () {
		GlobalMessageEventManager.registerMessageReceiver (this);
	}

	void OnDestroy() {
		GlobalMessageEventManager.unregisterMessageReceiver (this);
	}

	public void globalMessage(string trigger) {
		// Matching is exact string equality, and every matching entry fires in array order, so
		// duplicate triggers invoke several events.
		foreach (MessageEvent e in MessageEvents) {
			if (trigger == e.trigger) {
				e._event.Invoke ();
			}
		}
	}
}
