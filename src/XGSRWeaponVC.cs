using UnityEngine;
using XLua;

/// <summary>
/// Weapon view of the XGSR event UI, shown from the main and battle views.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class XGSRWeaponVC : MonoBehaviour
{
}
