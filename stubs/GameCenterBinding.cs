// Stand-in for Prime31's GameCenter binding (Apple's Game Center, a sign-in service, which cannot be had
// here): showing a leaderboard prints one line.
using UnityEngine;

public enum GameCenterLeaderboardTimeScope { Today }

public static class GameCenterBinding {
	public static void showLeaderboardWithTimeScopeAndLeaderboard(GameCenterLeaderboardTimeScope timeScope, string leaderboardId) {
		Engine.Output("gamecenter leaderboard " + leaderboardId + " " + timeScope);
	}
}
