using UnityEngine;
using UnityEngine.UI;
using XLua;

/// <summary>
/// Window of the inventory screen where the player writes the speech that goes with a throne item.
/// Show opens it; Yes hands the speech to the callback.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class ThroneInfoVC : MonoBehaviour
{
	public delegate void Delegate(string speak);

	Delegate del;

	// where the speech is typed
	public InputField speakInput;

	public void Show(Delegate _del)
	{
		del = _del;
		speakInput.text = string.Empty;
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Banned words in the speech are masked before it is handed on.
	/// </summary>
	public void OnClick_Yes()
	{
		string speak = speakInput.text;
		if (IllegalWordsHelper.instance.CheckIllegalWords(speak))
		{
			speak = IllegalWordsHelper.instance.ReplaceIllegalWords(speak);
		}

		gameObject.SetActive(false);
		if (del != null)
		{
			del(speak);
		}
	}
}
