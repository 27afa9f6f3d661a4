using UnityEngine;
using M4u;
using XLua;

/// <summary>
/// Result of a whole sortie (出使), shown over the main panel when the last battle of a ChuShi run ends.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class YamenBattleEndVC : M4uContextMonoBehaviour
{
	public HeroVM Hero { get; set; }

	M4uProperty<bool> isWin = new M4uProperty<bool>();
	public bool IsWin { get { return isWin.Value; } set { isWin.Value = value; } }

	M4uProperty<string> enemyName = new M4uProperty<string>();
	public string EnemyName { get { return enemyName.Value; } set { enemyName.Value = value; } }

	// 击败的敌方武将数量
	M4uProperty<int> killed = new M4uProperty<int>();
	public int Killed { get { return killed.Value; } set { killed.Value = value; } }

	bool inited;

	private void TryInit()
	{
		if (!inited)
		{
			inited = true;
			Hero = new HeroVM(string.Empty);
		}
	}

	public void Show(bool _isWin, string _heroId, string _enemyName, int _killed)
	{
		this.TryInit();
		this.Hero.SetData(_heroId);
		this.IsWin = _isWin;
		this.EnemyName = _enemyName;
		this.Killed = _killed;
		gameObject.SetActive(true);
	}
}
