using M4u;
using XLua;

/// <summary>
/// Daily sign-in entry of the welfare screen. CheckDayInterval tells the bottom bar whether a new
/// (Beijing) day has begun since the day the player last signed in, kept locally under
/// LAST_SIGN_DAY.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class DailySignItemVC : M4uContextMonoBehaviour
{
	// local save key: number of the day (days since 1970, Beijing time) of the last sign-in
	const string LAST_SIGN_DAY = "DailySignLastDay";

	/// <summary>
	/// True when today (by the server clock, days turning at Beijing midnight) is not the day of the
	/// last sign-in, so signing in is open again.
	/// </summary>
	public static bool CheckDayInterval()
	{
		long midnight = NetConfigManager.Inst.SimServerTime - NetConfigManager.Inst.SimServerTime_BJ24Hours;
		int today = (int)(midnight / (24 * 60 * 60));
		return LocalSaveManager.Inst.GetInt(LAST_SIGN_DAY, -1) != today;
	}
}
