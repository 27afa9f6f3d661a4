using M4u;
using XLua;

/// <summary>
/// Management screen (prefab ManageUI), shown by GSManage: the three production counters, bound as
/// "Business.Times", "Agriculture.CountDown", ..., and the collect buttons.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class ManageVC : M4uContextMonoBehaviour
{
	public ProductVM Business { get; set; }
	public ProductVM Agriculture { get; set; }
	public ProductVM Soldiers { get; set; }

	void Awake()
	{
		Business = new ProductVM(ProduceType.business);
		Agriculture = new ProductVM(ProduceType.agriculture);
		Soldiers = new ProductVM(ProduceType.soldiers);
	}

	// ProductVM is no MonoBehaviour, so its own OnDestroy never runs.
	void OnDestroy()
	{
		RecordManager.Inst.onRecordChange -= Business.OnChange;
		RecordManager.Inst.onRecordChange -= Agriculture.OnChange;
		RecordManager.Inst.onRecordChange -= Soldiers.OnChange;
	}

	void Update()
	{
		Business.Update();
		Agriculture.Update();
		Soldiers.Update();
	}

	/// <summary>
	/// _type is a ProduceType value (onekey collects every slot). The record change of the reply
	/// refreshes the counters.
	/// </summary>
	public void OnClick_Collect(int _type)
	{
		ExcProduceHandler handler = new ExcProduceHandler((ProduceType)_type, (int statusCode, ExcProduceHandler.RetBody retBody) => { });
		handler.func_Send_hx();
	}
}
