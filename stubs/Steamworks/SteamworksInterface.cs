// Stand-in of the store's achievement service: it keeps the set of achievement ids unlocked in this process.
using System.Collections.Generic;

public static class SteamworksInterface
{
	public static readonly HashSet<string> Unlocked = new HashSet<string>();

	public static void SetAchievementToUnlocked(string achievementId)
	{
		Unlocked.Add(achievementId);
	}
}
