using UnityEngine;

/// <summary>
/// 连胜翻牌: shown after every third straight win. SendRequest asks the server for the streak reward
/// (the reply names the row of the yamen reward table granted); the card the player then picks turns
/// over to show it.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class YamenStreakRewardVC : MonoBehaviour
{
	public delegate void Delegate();

	// Called when the panel is closed.
	public Delegate del;

	public YamenCardVC[] cards;

	// 奖励id (config_YamenRewardTable), set by the reply
	private string rewardId;

	/// <summary>
	/// Cards stay face-down and locked until the reply arrives, so a pick always has a reward to show.
	/// </summary>
	public void SendRequest()
	{
		rewardId = null;
		for (int i = 0; i < cards.Length; i++)
		{
			cards[i].cardId = i;
			cards[i].SetInteractable(false);
		}

		YamenHandler handle = new YamenHandler(YamenHandler.Module.successive,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty, (success, retBody) => {
				if (success)
				{
					rewardId = ((YamenHandler.class_RetBody_Successive_hx)retBody).reward;
					for (int i = 0; i < cards.Length; i++)
					{
						cards[i].SetInteractable(true);
					}
				}
			});
		handle.func_Send_hx();
	}

	/// <summary>
	/// Only one card can be picked: every card is locked, the picked one turns over and is marked.
	/// </summary>
	public void PickCard(int cardId)
	{
		for (int i = 0; i < cards.Length; i++)
		{
			cards[i].SetInteractable(false);
		}
		cards[cardId].SetData(rewardId);
		cards[cardId].Flip(true);
		cards[cardId].SetSelect(true);
	}

	/// <summary>
	/// Hides the panel before calling del: YamenBattleVC.CheckRefreshEnemy refreshes only once this
	/// panel is inactive.
	/// </summary>
	public void OnClick_Close()
	{
		gameObject.SetActive(false);
		if (del != null)
		{
			del();
		}
	}
}
