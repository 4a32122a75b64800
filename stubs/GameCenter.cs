// Stand-in for the Game Center plug-in: not initialised until a caller sets it; it prints each
// achievement sent.
using UnityEngine;

public static class GameCenterManager {
	public static bool IsInitialized;

	public static void SubmitAchievement(float percent, string achievementId, bool notifyComplete) { Debug.Log("Game Center achievement " + achievementId + " " + percent); }
}
