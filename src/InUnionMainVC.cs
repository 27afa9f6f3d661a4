/*
 * Main view while the player is in a union. Each enable hides every sub-panel, shows page one, and
 * joins the union chat channel when the chat server is logged in but that channel isn't active.
 * SendRequest fetches the union base record, stores it in RecordManager and raises
 * onUnionRecardChange. TryInit subscribes OnChange to that event once, so each change updates the
 * group, contribution, build and boss notice fields.
 */
using M4u;
using System.Collections.Generic;
using UnityEngine;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class InUnionMainVC : M4u.M4uContextMonoBehaviour
{
	public UnionMemberListVC memberList;
	public UnionManageVC manage;
	public ChangeGroupVC changeGroup;
	public UnionApplyVC apply;
	public ChangeAdminVC changeAdmin;
	public ChangeUnionNameVC changeUnionName;
	public ModUnionInfoVC modUnionInfo;
	public UnionBuildVC buildUnion;
	public UnionStoreVC store;
	public UnionBossVC boss;
	public UnionLogBarVC logBar;
	public GameObject page1;
	public GameObject page2;
	private bool inited;
	private M4uProperty<int> group = new M4uProperty<int>();
	private M4uProperty<string> groupName = new M4uProperty<string>();
	private M4uProperty<int> gxFirst = new M4uProperty<int>();
	private M4uProperty<int> gxLast = new M4uProperty<int>();
	private M4uProperty<bool> buildAvailable = new M4uProperty<bool>();
	private M4uProperty<bool> showBossNotice = new M4uProperty<bool>();

	/// <summary>
	/// BuildAvailable is true when LMMap.build is null or empty. The boss notice shows when any
	/// boss entry is in Fighting mode, and the loop stops at the first one found.
	/// </summary>
	private void OnChange()
	{
		this.Refresh();
		this.BuildAvailable = string.IsNullOrEmpty(RecordManager.rec.LMMap.build);
		bool show = false;
		if (RecordManager.Inst.unionBossMap != null)
		{
			foreach (KeyValuePair<string, class_Record_UnionBossMapEntry_hx> pair in RecordManager.Inst.unionBossMap)
			{
				if (pair.Value.mode == class_Record_UnionBossMapEntry_hx.BossMode.Fighting)
				{
					show = true;
					break;
				}
			}
		}
		this.ShowBossNotice = show;
	}

	private void OnEnable()
	{
		// While the game state is GSInvalid, enabling does nothing: no chat login, no init and no
		// panel reset.
		if (GameStateManager.Inst.curGameStateType == GameStateEnum.GSInvalid)
		{
			return;
		}

		Debug.Log("InUnionMainVC:OnEnable");
		if (MonoSingleton<ChatManager>.instance.serverStatus == ChatManager.LoginStatus.Success
			&& (MonoSingleton<ChatManager>.instance.channelStatus == ChatManager.LoginStatus.Idle
			|| MonoSingleton<ChatManager>.instance.currentChannel != ChatManager.ChatChannel.UnionChannel))
		{
			MonoSingleton<ChatManager>.instance.LoginChannel(ChatManager.ChatChannel.UnionChannel);
		}

		this.TryInit();
		this.memberList.gameObject.SetActive(false);
		this.manage.gameObject.SetActive(false);
		this.changeGroup.gameObject.SetActive(false);
		this.changeAdmin.gameObject.SetActive(false);
		this.changeUnionName.gameObject.SetActive(false);
		this.modUnionInfo.gameObject.SetActive(false);
		this.buildUnion.gameObject.SetActive(false);
		this.store.gameObject.SetActive(false);
		this.boss.gameObject.SetActive(false);
		this.apply.gameObject.SetActive(false);
		this.page1.SetActive(true);
		this.page2.SetActive(false);
	}

	public void OnClick_Boss()
	{
		this.boss.gameObject.SetActive(true);
	}

	public void OnClick_Build()
	{
		this.buildUnion.gameObject.SetActive(true);
	}

	public void OnClick_Member()
	{
		this.memberList.gameObject.SetActive(true);
		this.memberList.SendRequest();
	}

	/// <summary>
	/// Each page handler hides the page it is named after and shows the other one.
	/// </summary>
	public void OnClick_Page1()
	{
		this.page1.SetActive(false);
		this.page2.SetActive(true);
	}

	public void OnClick_Page2()
	{
		this.page1.SetActive(true);
		this.page2.SetActive(false);
	}

	public void OnClick_Rank()
	{
		CommonObjects.Inst.union.Component.rank.gameObject.SetActive(true);
	}

	public void OnClick_Manage()
	{
		this.manage.gameObject.SetActive(true);
	}

	public void OnClick_Store()
	{
		this.store.gameObject.SetActive(true);
	}

	/// <summary>
	/// GxFirst comes from the player's own union map and GxLast from the player's entry in the base
	/// record. If the record or the entry is missing, GxLast keeps its previous value.
	/// </summary>
	public void Refresh()
	{
		this.Group = RecordManager.rec.LMMap.group;
		this.GroupName = ConfigManager.Inst.GetUnionGroupName((UnionGroup)this.Group);
		this.GxFirst = RecordManager.rec.LMMap.gx;
		if (RecordManager.Inst.unionBaseData != null)
		{
			class_Record_UnionMember_hx member = RecordManager.Inst.unionBaseData.FindUser(RecordManager.rec.uid);
			if (member != null)
			{
				this.GxLast = member.gxSn;
			}
		}
	}

	public void SendRequest()
	{
		this.TryInit();
		if (RecordManager.rec != null)
		{
			UnionHandler.Extension_UnionId ext = new UnionHandler.Extension_UnionId();
			ext.unionId = RecordManager.rec.LMMap.id;
			new UnionHandler(UnionHandler.Module._base, ext, delegate (bool success, object retBody) {
				if (success)
				{
					// The record is stored before the event fires so that OnChange, which calls
					// Refresh, reads the new data.
					RecordManager.Inst.unionBaseData = (class_Record_UnionBase_hx)retBody;
					RecordManager.Inst.onUnionRecardChange.Invoke();
					this.Refresh();
				}
			}).func_Send_hx();
		}
	}

	private void TryInit()
	{
		// The flag stops OnChange from being added to the event a second time when both OnEnable
		// and SendRequest call this.
		if (!this.inited)
		{
			this.inited = true;
			this.Union = new UnionBaseVM(true);
			RecordManager.Inst.onUnionRecardChange += this.OnChange;
		}
	}

	private UnionBaseVM Union { get; set; }

	public int Group
	{
		get
		{
			return this.group.Value;
		}
		set
		{
			this.group.Value = value;
		}
	}

	public string GroupName
	{
		get
		{
			return this.groupName.Value;
		}
		set
		{
			this.groupName.Value = value;
		}
	}

	public int GxFirst
	{
		get
		{
			return this.gxFirst.Value;
		}
		set
		{
			this.gxFirst.Value = value;
		}
	}

	public int GxLast
	{
		get
		{
			return this.gxLast.Value;
		}
		set
		{
			this.gxLast.Value = value;
		}
	}

	public bool BuildAvailable
	{
		get
		{
			return this.buildAvailable.Value;
		}
		set
		{
			this.buildAvailable.Value = value;
		}
	}

	public bool ShowBossNotice
	{
		get
		{
			return this.showBossNotice.Value;
		}
		set
		{
			this.showBossNotice.Value = value;
		}
	}
}
