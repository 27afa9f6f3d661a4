using M4u;
using XLua;

/// <summary>
/// Daily sign-in entry of the welfare screen. CheckDayInterval tells the bottom bar whether a new
/// (Beijing) day has begun since the day the player last signed in, kept locally under
/// LAST_SIGN_DAY, which signing in writes.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class DailySignItemVC : M4uContextMonoBehaviour
{
	// local save key: number of the day (days since 1970, Beijing time) of the last sign-in
	const string LAST_SIGN_DAY = "DailySignLastDay";

	M4uProperty<bool> canSign = new M4uProperty<bool>();
	public bool CanSign
	{
		get { return canSign.Value; }
		set { canSign.Value = value; }
	}

	// today (by the server clock, days turning at Beijing midnight)
	static int Today()
	{
		long midnight = NetConfigManager.Inst.SimServerTime - NetConfigManager.Inst.SimServerTime_BJ24Hours;
		return (int)(midnight / (24 * 60 * 60));
	}

	/// <summary>
	/// True when today is not the day of the last sign-in, so signing in is open again.
	/// </summary>
	public static bool CheckDayInterval()
	{
		return LocalSaveManager.Inst.GetInt(LAST_SIGN_DAY, -1) != Today();
	}

	void OnEnable()
	{
		CanSign = CheckDayInterval();
	}

	/// <summary>
	/// The reward comes with the reply. A repeated sign-in means today was signed already (on
	/// another device, say), so the day is kept all the same.
	/// </summary>
	public void OnClick_Sign()
	{
		FuliHandler handler = new FuliHandler(FuliHandler.Module.sign, (int statusCode, FuliHandler.RetBody retBody) =>
		{
			if (statusCode == (int)SERVER_RET.RET_OK || statusCode == (int)SERVER_RET.RET_REPEAT_SIGN_DAY)
			{
				LocalSaveManager.Inst.SetInt(LAST_SIGN_DAY, Today());
				CanSign = false;
				MessageVC.Show(statusCode == (int)SERVER_RET.RET_OK ? "签到成功" : "今日已签到");
			}
		});
		handler.func_Send_hx();
	}
}
