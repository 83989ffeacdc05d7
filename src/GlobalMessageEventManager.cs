/*
 * The registry of live GlobalMessageEventReceivers: each registers itself in Start and unregisters
 * in OnDestroy.
 */
using System.Collections.Generic;

public class GlobalMessageEventManager {

	static List<GlobalMessageEventReceiver> receivers = new List<GlobalMessageEventReceiver> ();

	public static void registerMessageReceiver (GlobalMessageEventReceiver receiver) {
		if (!receivers.Contains (receiver)) {
			receivers.Add (receiver);
		}
	}

	public static void unregisterMessageReceiver (GlobalMessageEventReceiver receiver) {
		receivers.Remove (receiver);
	}
}
