/*
 * A confirmation panel: Show activates it and stores a hero, a player name and a callback. Yes and
 * No call the callback with true or false; neither button hides the panel.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class YamenConfirmChuShiVC : M4u.M4uContextMonoBehaviour
{
	// vm
	public HeroVM Hero { get; set; }
	public M4u.M4uProperty<string> playerName = new M4u.M4uProperty<string>();
	public string PlayerName { get { return playerName.Value; } set { playerName.Value = value; } }

	// delegate
	public delegate void Delegate(bool yes);
	Delegate del;

	bool inited;

	private void TryInit()
	{
		if (!inited)
		{
			inited = true;
			// The hero view model is created on the first SetData, before the hero id is applied.
			Hero = new HeroVM(string.Empty);
		}
	}

	public void Show(string _heroId, string _playerName, Delegate _del)
	{
		gameObject.SetActive(true);
		this.SetData(_heroId, _playerName, _del);
	}

	private void SetData(string _heroId, string _playerName, Delegate _del)
	{
		this.TryInit();
		this.Hero.SetData(_heroId);
		this.PlayerName = _playerName;
		this.del = _del;
	}

	public void OnClick_Yes()
	{
		if (this.del != null)
		{
			this.del(true);
		}
	}

	public void OnClick_No()
	{
		if (this.del != null)
		{
			this.del(false);
		}
	}
}
