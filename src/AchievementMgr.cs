// Whether the platform's social service (sign-in, achievements) is available.
public class AchievementMgr
{
	public static bool isSocialActive = false;
}
