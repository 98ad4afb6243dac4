/**
 Identifies the timespan and social scope of a set of scores to retrieve from a leaderboard.
 */
public enum LeaderboardScope {
  /// <summary>
  /// Only the global scopes vary the time span. The friends scope covers all time only.
  /// </summary>
  GlobalAllTime = 0, //Returns all scores.
  GlobalWeek = 1, //Returns the scores submitted by all players recorded this week.
  GlobalDay = 2, //Returns the scores submitted by all players recorded during the current period.
  FriendsAllTime = 3, //Returns all scores of the local player’s friends.
}
