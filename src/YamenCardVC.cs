/*
 * A flip card for the streak reward. Each enable resets it face down, unselected and clickable. A
 * click passes cardId to the streak reward's PickCard, and SetData sets the front's icon and text
 * from the reward config.
 */
using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class YamenCardVC : M4u.M4uContextMonoBehaviour
{
	// 正反面
	public GameObject front;
	public GameObject back;
	public GameObject select;
	Button button;
	// 卡牌相关
	[HideInInspector]
	public int cardId;
	private string rewardId;
	private bool inited;

	public M4u.M4uProperty<string> text = new M4u.M4uProperty<string>();
	public string Text { get { return text.Value; } set { text.Value = value; } }

	public M4u.M4uProperty<Sprite> iconTexture = new M4u.M4uProperty<Sprite>();
	public Sprite IconTexture { get { return iconTexture.Value; } set { iconTexture.Value = value; } }

	private void TryInit()
	{
		if (!inited)
		{
			inited = true;
			// The button is found under the back face and may be missing, which is why
			// SetInteractable checks it for null.
			button = back.GetComponentInChildren<Button>();
		}
	}

	private void Awake()
	{
		this.TryInit();
	}

	private void OnEnable()
	{
		this.TryInit();
		// 打开时反向
		this.front.SetActive(false);
		this.back.SetActive(true);
		this.select.SetActive(false);
		// 初始状态可点击
		this.SetInteractable(true);
	}

	public void OnClick()
	{
		CommonObjects.Inst.yamen.Component.battle.streakReward.PickCard(cardId);
	}

	public void SetData(string _rewardId)
	{
		rewardId = _rewardId;
		var cfg = ConfigManager.Inst.config_YamenRewardTable.Find(rewardId);
		if (cfg != null)
		{

			// 设置icon
			if (cfg.reward == 1)
			{
				IconTexture = CommonFunctions.GetItemIcon("skillExp");
			}
			else if (cfg.reward == 2)
			{
				IconTexture = CommonFunctions.GetItemIcon("bookExp");
			}
			else if (cfg.reward == 3)
			{
				IconTexture = CommonObjects.Inst.yamen.Component.main.RestoreItem.IconTexture;
			}
			this.Text = cfg.text;
		}
	}

	public void SetSelect(bool sel)
	{
		select.SetActive(sel);
	}

	/// <summary>
	/// 设置是否可交互
	/// </summary>
	public void SetInteractable(bool value)
	{
		if (button != null)
		{
			this.button.interactable = value;
		}
	}

	/// <summary>
	/// Exactly one face is active after the call; Flip(false) turns the card face down again.
	/// </summary>
	public void Flip(bool toFront = true)
	{
		this.front.SetActive(toFront);
		this.back.SetActive(!toFront);
	}
}
