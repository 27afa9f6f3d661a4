using M4u;
using XLua;

/// <summary>
/// Top-up screen (prefab IAP), shown by GSIAP.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class IAPVC : M4uContextMonoBehaviour
{
}
