using System.Collections.Generic;
using M4u;
using XLua;

/// <summary>
/// Palace screen (prefab Palace). GSPalace copies the king list and the salary flag of the palace
/// reply in before the screen opens.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class PalaceVC : M4uContextMonoBehaviour
{
	// one entry per king title holder (idcText gives the title)
	public List<RankHandler.RetBody_Get.RankEntry> kingList;

	M4uProperty<bool> salaryAvailable = new M4uProperty<bool>();
	// whether today's salary can still be taken
	public bool SalaryAvailable
	{
		get { return salaryAvailable.Value; }
		set { salaryAvailable.Value = value; }
	}
}
