using M4u;
using XLua;

/// <summary>
/// Welfare and sign-in screen (prefab Fuli), shown by GSFuli: the daily sign-in (DailySignItemVC)
/// and the first-charge and VIP welfare rewards, offered while the bottom bar's badge announces them.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class FuliVC : M4uContextMonoBehaviour
{
	M4uProperty<bool> firstPayAvailable = new M4uProperty<bool>();
	public bool FirstPayAvailable
	{
		get { return firstPayAvailable.Value; }
		set { firstPayAvailable.Value = value; }
	}

	M4uProperty<bool> vipAvailable = new M4uProperty<bool>();
	public bool VipAvailable
	{
		get { return vipAvailable.Value; }
		set { vipAvailable.Value = value; }
	}

	void Awake()
	{
		RecordManager.Inst.onRecordChange += Refresh;
	}

	void OnDestroy()
	{
		RecordManager.Inst.onRecordChange -= Refresh;
	}

	void OnEnable()
	{
		Refresh();
	}

	void Refresh()
	{
		FirstPayAvailable = RecordManager.Inst.func_CheckFirstPayFuliAvailable_hx() == TaskStatus.Complete;
		VipAvailable = RecordManager.Inst.func_CheckAnyVipFuliAvailable_hx();
	}

	public void OnClick_FirstPay()
	{
		Claim(FuliHandler.Module.firstpay);
	}

	public void OnClick_Vip()
	{
		Claim(FuliHandler.Module.vip);
	}

	void Claim(FuliHandler.Module _module)
	{
		FuliHandler handler = new FuliHandler(_module, (int statusCode, FuliHandler.RetBody retBody) =>
		{
			if (statusCode == (int)SERVER_RET.RET_OK)
			{
				MessageVC.Show("领取成功");
			}
		});
		handler.func_Send_hx();
	}
}
