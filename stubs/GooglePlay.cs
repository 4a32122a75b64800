// Stand-in for the Google Play plug-in: not connected until a caller sets the state; it prints each
// achievement sent.
using UnityEngine;

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }

public static class GooglePlayConnection {
	public static GPConnectionState state = GPConnectionState.STATE_DISCONNECTED;
}

public class GooglePlayManager {
	public static readonly GooglePlayManager instance = new GooglePlayManager();

	public void UnlockAchievement(string achievementId) { Debug.Log("Google Play achievement " + achievementId); }
}
