using M4u;
using UnityEngine;
using XLua;

/// <summary>
/// Window of the visit screen telling whom the player met: a wife (with the intimacy and meetings
/// she reached), or a role of the city who handed over a resource. VisitVC shows and hides it.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class MeetingWindowVC : M4uContextMonoBehaviour
{
	static System.Random random = new System.Random();

	M4uProperty<bool> isWife = new M4uProperty<bool>();
	public bool IsWife { get { return isWife.Value; } set { isWife.Value = value; } }

	M4uProperty<string> roleName = new M4uProperty<string>();
	public string RoleName { get { return roleName.Value; } set { roleName.Value = value; } }

	M4uProperty<Sprite> roleTexture = new M4uProperty<Sprite>();
	public Sprite RoleTexture { get { return roleTexture.Value; } set { roleTexture.Value = value; } }

	M4uProperty<int> intimacy = new M4uProperty<int>();
	public int Intimacy { get { return intimacy.Value; } set { intimacy.Value = value; } }

	M4uProperty<int> meet = new M4uProperty<int>();
	public int Meet { get { return meet.Value; } set { meet.Value = value; } }

	M4uProperty<string> resName = new M4uProperty<string>();
	public string ResName { get { return resName.Value; } set { resName.Value = value; } }

	M4uProperty<int> resNumber = new M4uProperty<int>();
	public int ResNumber { get { return resNumber.Value; } set { resNumber.Value = value; } }

	/// <summary>
	/// A wife met on the visit; intimacy and meet are 0 for a wife only just unlocked.
	/// </summary>
	public void SetDataWithWife(string _wifeId, int _intimacy, int _meet)
	{
		var cfg = ConfigManager.Inst.FindWife(_wifeId);
		IsWife = true;
		RoleName = cfg.name;
		RoleTexture = cfg.sexDrawTexture;
		Intimacy = _intimacy;
		Meet = _meet;
	}

	/// <summary>
	/// A resource handed over on the visit (soldier 0 when nothing was gained). The reply does not
	/// say who gave it, so one of the roles that can be met on a visit (config_visitTable) is chosen
	/// at random; returns that role's building, where VisitVC scrolls the map.
	/// </summary>
	public string SetDataWithResource(ResourceType _resType, int _number)
	{
		var entries = ConfigManager.Inst.config_visitTable.array;
		var entry = entries[random.Next(entries.Length)];
		Config_RoleEntry role = ConfigManager.Inst.FindRole(entry.role_id);

		IsWife = false;
		RoleName = role.name;
		RoleTexture = role.drawTexture;
		ResName = CommonFunctions.GetResName(_resType);
		ResNumber = _number;
		return entry.build;
	}
}
