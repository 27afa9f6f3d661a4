/*
 * Copies an alliance record into bindable properties. In follow mode, the constructor subscribes
 * OnChange to the record manager's union change event and calls it once, so the current data shows
 * immediately. Every later change event copies the record again. Outside follow mode, only
 * explicit SetData calls change the values.
 */
using M4u;
using XLua;

/// <summary>
/// Alliance info for display. Built with followOwnUnion = true it shows the player's own alliance
/// (RecordManager.Inst.unionBaseData) and follows its changes; with false it shows what SetData gets.
/// </summary>
[Hotfix]
public class UnionBaseVM : M4uContext
{
	private M4uProperty<int> id = new M4uProperty<int>();
	public int Id
	{
		set { id.Value = value; }
		get { return id.Value; }
	}

	private M4uProperty<string> name = new M4uProperty<string>();
	public string Name
	{
		set { name.Value = value; }
		get { return name.Value; }
	}

	private M4uProperty<int> level = new M4uProperty<int>();
	public int Level
	{
		set { level.Value = value; }
		get { return level.Value; }
	}

	private M4uProperty<long> wealth = new M4uProperty<long>();
	public long Wealth
	{
		set { wealth.Value = value; }
		get { return wealth.Value; }
	}

	private M4uProperty<string> notify = new M4uProperty<string>();
	public string Notify
	{
		set { notify.Value = value; }
		get { return notify.Value; }
	}

	// 联盟宣言
	private M4uProperty<string> xuanyan = new M4uProperty<string>();
	public string Xuanyan
	{
		set { xuanyan.Value = value; }
		get { return xuanyan.Value; }
	}

	private M4uProperty<string> qq = new M4uProperty<string>();
	public string QQ
	{
		set { qq.Value = value; }
		get { return qq.Value; }
	}

	private M4uProperty<string> wx = new M4uProperty<string>();
	public string Wx
	{
		set { wx.Value = value; }
		get { return wx.Value; }
	}

	public UnionBaseVM(bool followOwnUnion)
	{
		if (followOwnUnion)
		{
			RecordManager.Inst.onUnionRecardChange += this.OnChange;
			this.OnChange();
		}
	}

	private void OnChange()
	{
		// When the player's alliance data is null, the previous values are kept rather than
		// cleared.
		if (RecordManager.Inst.unionBaseData != null)
		{
			this.SetData(RecordManager.Inst.unionBaseData);
		}
	}

	/// <summary>
	/// Copies every field on each call, so no older value is left mixed in with newer ones.
	/// </summary>
	public void SetData(class_Record_UnionBase_hx data)
	{
		this.Id = data.id;
		this.Name = data.name;
		this.Level = data.level;
		this.Wealth = data.wealth;
		this.Notify = data.notify;
		this.Xuanyan = data.xuanyan;
		this.QQ = data.qq;
		this.Wx = data.wx;
	}
}
