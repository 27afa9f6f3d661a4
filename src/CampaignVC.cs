using UnityEngine;
using UnityEngine.UI;
using XLua;

/// <summary>
/// Campaign screen (prefab CampaignUI), shown by GSCampaign. The tutorial reads the chapter name to
/// know which chapter is on screen.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class CampaignVC : MonoBehaviour
{
	// name of the chapter shown
	public Text chapterName;
}
