using DotDodge;
using GooglePlayGames;

/// <summary>
/// The game's calls to Play Games: sign-in at launch, achievements reported at 100 %, the survival
/// score posted to the one leaderboard, and the two Play Games screens.
/// </summary>
public static class GPGS {

	public static void initialize () {
		PlayGamesPlatform.Activate ();
		PlayGamesPlatform.Instance.Authenticate ((bool success) => { });
	}

	public static void unlockingAchievement (string achievementId) {
		PlayGamesPlatform.Instance.ReportProgress (achievementId, 100.0, (bool success) => { });
	}

	public static void postingScoreToLeaderboard (long score) {
		PlayGamesPlatform.Instance.ReportScore (score, GPGSIDs.leaderboard_ranking, (bool success) => { });
	}

	public static void showingLeaderboardUI () {
		PlayGamesPlatform.Instance.ShowLeaderboardUI (GPGSIDs.leaderboard_ranking);
	}

	public static void showingAchievementsUI () {
		PlayGamesPlatform.Instance.ShowAchievementsUI ();
	}
}
