using M4u;
using XLua;

/// <summary>
/// College screen (prefab College), shown by GSCollege: adds a seat, sends a picked hero to study
/// at a seat, completes a seat's study or all of them at once.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class CollegeVC : M4uContextMonoBehaviour
{
	// picks the hero that studies at a seat
	public HeroListVC heroList;

	int seatId;

	void OnEnable()
	{
		heroList.gameObject.SetActive(false);
	}

	public void OnClick_Add()
	{
		new CollegeHandler(CollegeHandler.Module.add, 0, string.Empty).func_Send_hx();
	}

	public void OnClick_OneKey()
	{
		new CollegeHandler(CollegeHandler.Module.onekey, 0, string.Empty).func_Send_hx();
	}

	public void OnClick_Complete(int _seatId)
	{
		new CollegeHandler(CollegeHandler.Module.complete, _seatId, string.Empty).func_Send_hx();
	}

	public void OnClick_Study(int _seatId)
	{
		seatId = _seatId;
		heroList.gameObject.SetActive(true);
		heroList.SetData(string.Empty, string.Empty, new HeroListCardVC.HeroPropItem[0], OnPickHero, null);
	}

	void OnPickHero(string _heroId)
	{
		heroList.gameObject.SetActive(false);
		new CollegeHandler(CollegeHandler.Module.study, seatId, _heroId).func_Send_hx();
	}
}
