using M4u;
using XLua;

/// <summary>
/// Campaign fight panel (prefab FightUI), created hidden by GSCampaign.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class FightVC : M4uContextMonoBehaviour
{
}
